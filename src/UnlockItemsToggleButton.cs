/*
 * Debug button that alternates between two actions, updating its label and raising OnUpdatedItems
 * after each click. One unlocks a seeded random subset of each customization slot. The other wipes
 * saved unlocks back to the default items. Init must run first; it reads the Button and the child
 * Text from this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockItemsToggleButton : MonoBehaviour
{
    public CharacterCustomizationItems _defaultItems;
    private Button _button;
    private Text _text;
    private bool _noItems;

    private const string KEY_PREMIUM_UNLOCKED = "premium_unlocked";
    private AssetsData _assetsData;

    public Action OnUpdatedItems;

    public void Init(GameData pData)
    {
        // With _noItems true, the first click runs LockItems and flips the flag to false. The
        // label shown before that click reads Remove unlocked items.
        _noItems = true;
        _assetsData = pData.AssetsData;
        _button = GetComponent<Button>();
        _button.onClick.AddListener(HandleClick);
        _text = GetComponentInChildren<Text>();
        UpdateText();
    }

    private void UpdateText()
    {
        if (_noItems)
        {
            _text.text = "Remove unlocked items";
        }
        else
        {
            _text.text = "Unlock random Items";
        }
    }

    private void HandleClick()
    {
        var unlocked = !_noItems;

        if (unlocked)
        {
            UnlockItems();
        }
        else
        {
            LockItems();
        }

        // The flag and then the label are updated before listeners are notified.
        _noItems = unlocked;
        UpdateText();

        if (OnUpdatedItems != null)
        {
            OnUpdatedItems();
        }
    }

    private void UnlockItems()
    {
        UnlockRandom(_assetsData.AllHelmets.Entries);
        UnlockRandom(_assetsData.AllHelmetAttachments.Entries);
        UnlockRandom(_assetsData.AllEyes.Entries);
        UnlockRandom(_assetsData.AllNoses.Entries);
        UnlockRandom(_assetsData.AllMouths.Entries);
    }

    private void UnlockRandom(List<CharacterCustomizationItem> pEntries)
    {
        for (int i = 0; i < pEntries.Count; i++)
        {
            // Reseeds UnityEngine.Random for every entry from its index plus whole seconds since
            // level load. At 12.7 s, entry 0 uses seed 12 and entry 1 uses seed 13. Clicks within
            // the same whole second therefore pick the same entries, and the shared Random state
            // stays seeded from here afterwards.
            UnityEngine.Random.InitState(i + (int)Time.timeSinceLevelLoad);
            var randomValue = UnityEngine.Random.value;

            // Entries whose value is above 0.5 are unlocked; the rest keep their current state.
            if (randomValue > 0.5f)
            {
                UnlockItem(pEntries[i]);
            }
        }
    }

    private void UnlockItem(CharacterCustomizationItem pCharacterCustomizationItem)
    {
        switch (pCharacterCustomizationItem.Type)
        {
            case CustomizationType.Helmet:
                _assetsData.UnlockHelmet(pCharacterCustomizationItem.Id);
                break;

            case CustomizationType.HelmetAttachment:
                _assetsData.UnlockHelmetAttachment(pCharacterCustomizationItem.Id);
                break;

            case CustomizationType.Eyes:
                _assetsData.UnlockEyes(pCharacterCustomizationItem.Id);
                break;

            case CustomizationType.Nose:
                _assetsData.UnlockNose(pCharacterCustomizationItem.Id);
                break;

            case CustomizationType.Mouth:
                _assetsData.UnlockMouth(pCharacterCustomizationItem.Id);
                break;

            default:
                break;
        }
    }

    private void LockItems()
    {
        // Same reset as the unlock-all button, but the gold level is left unchanged.
        PlayerPrefsElite.DeleteKey("helmet_id");
        PlayerPrefsElite.DeleteKey("helmet_attachment_id");
        PlayerPrefsElite.DeleteKey("eyes_id");
        PlayerPrefsElite.DeleteKey("nose_id");
        PlayerPrefsElite.DeleteKey("mouth_id");
        PlayerPrefsElite.DeleteKey("codes_unlocked");

        foreach (var item in _defaultItems.Entries)
        {
            _assetsData.UnlockItem(item);
        }
    }
}
