/*
 * Debug button that alternates between two actions, raising OnUpdatedItems after each click. One
 * unlocks every helmet, attachment, eye, nose and mouth entry in AssetsData. The other wipes the
 * saved unlocks back to the defaults. Init must be called first with the game data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockAllItemsToggleButton : MonoBehaviour
{
    public CharacterCustomizationItems _defaultItems;
    private Button _button;
    private bool _noItems;

    private const string KEY_PREMIUM_UNLOCKED = "premium_unlocked";
    private AssetsData _assetsData;
    private GameData _gameData;

    public Action OnUpdatedItems;

    public void Init(GameData pData)
    {
        // Starting at true makes the first click lock: unlocked = !true = false, so LockItems runs
        // and _noItems becomes false. The second click then unlocks everything and sets it back to
        // true.
        _noItems = true;
        _gameData = pData;
        _assetsData = pData.AssetsData;
        _button = GetComponent<Button>();
        _button.onClick.AddListener(HandleClick);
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

        _noItems = unlocked;

        if (OnUpdatedItems != null)
        {
            OnUpdatedItems();
        }
    }

    private void UnlockItems()
    {
        // Each list is unlocked in full, in slot order.
        UnlockAll(_assetsData.AllHelmets.Entries);
        UnlockAll(_assetsData.AllHelmetAttachments.Entries);
        UnlockAll(_assetsData.AllEyes.Entries);
        UnlockAll(_assetsData.AllNoses.Entries);
        UnlockAll(_assetsData.AllMouths.Entries);
    }

    private void UnlockAll(List<CharacterCustomizationItem> pEntries)
    {
        for (int i = 0; i < pEntries.Count; i++)
        {
            UnlockItem(pEntries[i]);
        }
    }

    private void UnlockItem(CharacterCustomizationItem pCharacterCustomizationItem)
    {
        // Routes each entry to the unlock method for its Type; any other type is skipped.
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
        // Deletes the saved ids for each customization slot and the unlocked codes, then
        // re-unlocks only the default items.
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

        // Unlike the random-unlock button, this also resets the gold level to 1.
        _gameData.GoldData.SetGoldLevel(1);
    }
}
