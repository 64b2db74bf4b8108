// Stand-in for the iTween package: punch tweens, one component per tween on the shaken object.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private const float Shakes = 3;

    private bool _isScale;
    private Vector3 _origin;
    private Vector3 _amount;
    private float _time;
    private float _passed;

    public static void PunchPosition(GameObject pTarget, Vector3 pAmount, float pTime)
    {
        Launch(pTarget, pAmount, pTime, false);
    }

    public static void PunchScale(GameObject pTarget, Vector3 pAmount, float pTime)
    {
        Launch(pTarget, pAmount, pTime, true);
    }

    // Ends every iTween in the scene, putting each object back where it was.
    public static void Stop()
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
        {
            tween.Finish();
        }
    }

    private static void Launch(GameObject pTarget, Vector3 pAmount, float pTime, bool pIsScale)
    {
        iTween tween = pTarget.AddComponent<iTween>();
        tween._isScale = pIsScale;
        tween._origin = pIsScale ? pTarget.transform.localScale : pTarget.transform.localPosition;
        tween._amount = pAmount;
        tween._time = pTime;
    }

    private void Update()
    {
        _passed += Time.deltaTime;
        if (_passed >= _time)
        {
            Finish();
            return;
        }

        // Decaying oscillation around the origin.
        float t = _passed / _time;
        float wave = Mathf.Sin(t * Shakes * 2 * Mathf.PI) * (1 - t) * (1 - t);
        Apply(_origin + _amount * wave);
    }

    private void Finish()
    {
        Apply(_origin);
        enabled = false; // no more Updates before the Destroy takes effect at the end of the frame
        Destroy(this);
    }

    private void Apply(Vector3 pValue)
    {
        if (_isScale)
        {
            transform.localScale = pValue;
        }
        else
        {
            transform.localPosition = pValue;
        }
    }
}
