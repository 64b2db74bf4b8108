/*
 * Stores, in PlayerPrefsElite, which catalog items are unlocked and which items the current loot
 * boxes hold. Unlocks are one int array of ids per type, each under its own key; loot boxes are
 * two parallel arrays of types and ids. Reads match the stored numbers back to catalog items by
 * type and id, so only catalog entries come back. ClearData deletes every key this class writes.
 */
using System.Collections.Generic;

public class AssetsData
{
    private const string KEY_HELMET = "helmet_id";
    private const string KEY_HELMET_ATTACHMENT = "helmet_attachment_id";
    private const string KEY_EYES = "eyes_id";
    private const string KEY_NOSE = "nose_id";
    private const string KEY_MOUTH = "mouth_id";
    private const string KEY_LOOT_TYPES = "loot_box_types";
    private const string KEY_LOOT_IDS = "loot_box_ids";

    private AllCustomizationItems _allItems;

    public CharacterCustomizationItems AllHelmets
    {
        get { return _allItems.Helmets; }
    }
    public CharacterCustomizationItems AllHelmetAttachments
    {
        get { return _allItems.HelmetAttachments; }
    }
    public CharacterCustomizationItems AllEyes
    {
        get { return _allItems.Eyes; }
    }
    public CharacterCustomizationItems AllNoses
    {
        get { return _allItems.Noses; }
    }
    public CharacterCustomizationItems AllMouths
    {
        get { return _allItems.Mouths; }
    }

    public AssetsData(AllCustomizationItems pAllItems)
    {
        _allItems = pAllItems;
    }

    public List<CharacterCustomizationItem> GetUnlockedItems()
    {
        var unlocked = new List<CharacterCustomizationItem>();

        foreach (var item in GetAllItems())
        {
            // The stored array is read once per catalog item; if helmet_id holds [1, 67], helmets
            // 1 and 67 are returned and no other helmet is.
            if (IsUnlocked(GetKey(item.Type), item.Id))
            {
                unlocked.Add(item);
            }
        }

        return unlocked;
    }

    public void UnlockItem(CharacterCustomizationItem pItem)
    {
        Unlock(GetKey(pItem.Type), pItem.Id);
    }

    /// <summary>
    /// These shortcuts store an id without checking the catalog, so an id with no catalog item is
    /// kept but never returned.
    /// </summary>
    public void UnlockHelmet(int pId)
    {
        Unlock(KEY_HELMET, pId);
    }

    public void UnlockHelmetAttachment(int pId)
    {
        Unlock(KEY_HELMET_ATTACHMENT, pId);
    }

    public void UnlockEyes(int pId)
    {
        Unlock(KEY_EYES, pId);
    }

    public void UnlockNose(int pId)
    {
        Unlock(KEY_NOSE, pId);
    }

    public void UnlockMouth(int pId)
    {
        Unlock(KEY_MOUTH, pId);
    }

    public void SetCurrentLootBoxes(List<CharacterCustomizationItem> pItems)
    {
        var types = new int[pItems.Count];
        var ids = new int[pItems.Count];

        // Index i of both arrays describes the same item; a duplicated item is stored twice and
        // comes back twice.
        for (int i = 0; i < pItems.Count; i++)
        {
            types[i] = (int)pItems[i].Type;
            ids[i] = pItems[i].Id;
        }

        PlayerPrefsElite.SetIntArray(KEY_LOOT_TYPES, types);
        PlayerPrefsElite.SetIntArray(KEY_LOOT_IDS, ids);
    }

    public List<CharacterCustomizationItem> GetCurrentLootBoxes()
    {
        var types = PlayerPrefsElite.GetIntArray(KEY_LOOT_TYPES);
        var ids = PlayerPrefsElite.GetIntArray(KEY_LOOT_IDS);
        var allItems = GetAllItems();
        var loot = new List<CharacterCustomizationItem>();

        // The loop walks the types array and reads ids at the same index, relying on both being
        // written together with one length. Pairs with no catalog match are skipped.
        for (int i = 0; i < types.Length; i++)
        {
            var item = allItems.Find(x => (int)x.Type == types[i] && x.Id == ids[i]);
            if (item != null)
            {
                loot.Add(item);
            }
        }

        return loot;
    }

    public void ClearData()
    {
        PlayerPrefsElite.DeleteKey(KEY_HELMET);
        PlayerPrefsElite.DeleteKey(KEY_HELMET_ATTACHMENT);
        PlayerPrefsElite.DeleteKey(KEY_EYES);
        PlayerPrefsElite.DeleteKey(KEY_NOSE);
        PlayerPrefsElite.DeleteKey(KEY_MOUTH);
        PlayerPrefsElite.DeleteKey(KEY_LOOT_TYPES);
        PlayerPrefsElite.DeleteKey(KEY_LOOT_IDS);
    }

    /// <summary>
    /// Catalog order is helmets, attachments, eyes, noses, then mouths, which sets the order of
    /// GetUnlockedItems.
    /// </summary>
    private List<CharacterCustomizationItem> GetAllItems()
    {
        var items = new List<CharacterCustomizationItem>();
        items.AddRange(AllHelmets.Entries);
        items.AddRange(AllHelmetAttachments.Entries);
        items.AddRange(AllEyes.Entries);
        items.AddRange(AllNoses.Entries);
        items.AddRange(AllMouths.Entries);
        return items;
    }

    private string GetKey(CustomizationType pType)
    {
        switch (pType)
        {
            case CustomizationType.Helmet:
                return KEY_HELMET;
            case CustomizationType.HelmetAttachment:
                return KEY_HELMET_ATTACHMENT;
            case CustomizationType.Eyes:
                return KEY_EYES;
            case CustomizationType.Nose:
                return KEY_NOSE;
            // Mouth, and any value outside the four cases above, uses the mouth key.
            default:
                return KEY_MOUTH;
        }
    }

    private bool IsUnlocked(string pKey, int pId)
    {
        // A deleted key means nothing of that type is unlocked
        return System.Array.IndexOf(PlayerPrefsElite.GetIntArray(pKey), pId) >= 0;
    }

    private void Unlock(string pKey, int pId)
    {
        // Each id is kept at most once per key, so unlocking the same item twice changes nothing.
        if (IsUnlocked(pKey, pId))
        {
            return;
        }

        var ids = new List<int>(PlayerPrefsElite.GetIntArray(pKey));
        ids.Add(pId);
        PlayerPrefsElite.SetIntArray(pKey, ids.ToArray());
    }
}
