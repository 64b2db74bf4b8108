/*
 * Shows an integer in a text field and can animate it. A coroutine lerps from the stored value to
 * a target over a duration, writing each rounded step through SetValue so the stored value tracks
 * the text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameDataUI : MonoBehaviour
{
    [SerializeField]
    private Text    _valueText;

    private int     _currentValue;

    public void Show()
    {
        gameObject.SetActive(true);
        _valueText.text = _currentValue.ToString();
    }

    // Counts the text up from the value it shows to pValue over pDuration.
    public void TestCountTo(int pValue, float pDuration)
    {
        // Stopping first means a new count starts from wherever an interrupted one stopped,
        // because _currentValue holds the last step written.
        StopAllCoroutines();
        StartCoroutine(CountTo(pValue, pDuration));
    }

    private IEnumerator CountTo(int pValue, float pDuration)
    {
        // Example: from 10 to 20 over 1 s, time 0.5 shows 15. A duration of 0 or less skips the
        // loop and jumps straight to the target, and the final SetValue always lands on the exact
        // target.
        var startValue = _currentValue;
        var time = 0f;
        while (time < pDuration)
        {
            SetValue(Mathf.RoundToInt(Mathf.Lerp(startValue, pValue, time / pDuration)));
            yield return null;
            time += Time.deltaTime;
        }

        SetValue(pValue);
    }

    private void SetValue(int pValue)
    {
        _currentValue = pValue;
        _valueText.text = pValue.ToString();
    }
}
