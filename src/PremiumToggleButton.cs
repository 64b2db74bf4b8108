/*
 * Debug button that toggles a premium flag stored in PlayerPrefsElite under premium_unlocked. Its
 * label names the action the next click will take.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumToggleButton : MonoBehaviour
{
    private Button _button;
    private const string KEY_PREMIUM_UNLOCKED = "premium_unlocked";

    private Text _text;

    public System.Action OnUpdatedPremium;

    // Use this for initialization
    private void Start()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(HandleClick);
        _text = GetComponentInChildren<Text>();

        UpdateText();
    }

    private void UpdateText()
    {
        if (IsPremiumUnlocked())
        {
            _text.text = "Remove premium";
        }
        else
        {
            _text.text = "Get premium";
        }
    }

    private void HandleClick()
    {
        // Flips the stored value. Turning premium off also deletes the sets key. Listeners are
        // told only after the label is updated.
        var unlocked = !IsPremiumUnlocked();
        UnlockPremium(unlocked);
        UpdateText();

        if (!unlocked)
        {
            PlayerPrefsElite.DeleteKey("sets");
        }

        if (OnUpdatedPremium != null)
        {
            OnUpdatedPremium();
        }
    }

    public void UnlockPremium(bool pVal)
    {
        PlayerPrefsElite.SetBoolean(KEY_PREMIUM_UNLOCKED, pVal);
    }

    public bool IsPremiumUnlocked()
    {
        // Reads the same key that UnlockPremium writes.
        return PlayerPrefsElite.GetBoolean(KEY_PREMIUM_UNLOCKED);
    }
}
