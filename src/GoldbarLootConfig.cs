/*
 * Asset that prices the goldbar loot per gold level and draws loot items. The locked pool is every
 * item from the five item sets that has no Type and Id match in the unlocked list. GetRandomItems
 * draws up to the level's ItemCount from that pool without repeats, and HasEnoughItems tells
 * whether the pool can fill a whole draw. VerifyContent only logs errors; it never changes the
 * data.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldbarLootConfig : ScriptableObject
{
    [SerializeField] private AllCustomizationItems _allItems;
    [SerializeField] private List<GoldbarLootLevel> _levels;

    public List<CharacterCustomizationItem> GetRandomItems(int pGoldLevel, List<CharacterCustomizationItem> pUnlocked)
    {
        var locked = GetLockedItems(pUnlocked);
        // The draw never exceeds the pool: ItemCount 3 with 2 locked items returns 2, and with
        // none locked it returns an empty list.
        var count = Mathf.Min(GetLevel(pGoldLevel).ItemCount, locked.Count);
        var items = new List<CharacterCustomizationItem>();

        for (int i = 0; i < count; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so the index is always
            // valid. Removing each pick keeps the draw free of repeats.
            var index = Random.Range(0, locked.Count);
            items.Add(locked[index]);
            locked.RemoveAt(index);
        }

        return items;
    }

    public bool HasEnoughItems(int pGoldLevel, List<CharacterCustomizationItem> pUnlocked)
    {
        // This is true only when a full draw is possible: 3 locked with ItemCount 3 passes, while
        // 2 locked fails even though GetRandomItems would still return 2.
        return GetLockedItems(pUnlocked).Count >= GetLevel(pGoldLevel).ItemCount;
    }

    public int GetPrice(int pGoldLevel)
    {
        return GetLevel(pGoldLevel).Price;
    }

    public void VerifyContent()
    {
        if (_levels == null || _levels.Count == 0)
        {
            Debug.LogError("GoldbarLootConfig: no gold levels");
        }
        else
        {
            for (int i = 0; i < _levels.Count; i++)
            {
                if (_levels[i].Price <= 0)
                {
                    // Levels are reported 1-based to match gold level numbering.
                    Debug.LogError("GoldbarLootConfig: gold level " + (i + 1) + " has price " + _levels[i].Price);
                }
                if (_levels[i].ItemCount <= 0)
                {
                    Debug.LogError("GoldbarLootConfig: gold level " + (i + 1) + " gives " + _levels[i].ItemCount + " items");
                }
            }
        }

        if (_allItems == null)
        {
            Debug.LogError("GoldbarLootConfig: missing item set");
            return;
        }

        // These are the same five sets GetAllItems merges, so the duplicate check covers exactly
        // the pool that draws come from.
        var sets = new[] { _allItems.Helmets, _allItems.HelmetAttachments, _allItems.Eyes, _allItems.Noses, _allItems.Mouths };
        var seen = new HashSet<string>();
        foreach (var set in sets)
        {
            if (set == null)
            {
                Debug.LogError("GoldbarLootConfig: missing item set in " + _allItems.name);
                continue;
            }

            foreach (var item in set.Entries)
            {
                // The key joins Type and Id, the same pair GetLockedItems compares, so duplicates
                // would let one unlocked entry hide two pool items.
                if (!seen.Add(item.Type + ":" + item.Id))
                {
                    Debug.LogError("GoldbarLootConfig: duplicate id " + item.Id + " for " + item.Type);
                }
            }
        }
    }

    /// <summary>
    /// Example with 3 levels: gold level 1 reads index 0, gold level 5 reads the last entry and 0
    /// or below reads the first. An empty list throws.
    /// </summary>
    private GoldbarLootLevel GetLevel(int pGoldLevel)
    {
        // Gold levels start at 1; beyond the list the last level applies
        return _levels[Mathf.Clamp(pGoldLevel - 1, 0, _levels.Count - 1)];
    }

    private List<CharacterCustomizationItem> GetLockedItems(List<CharacterCustomizationItem> pUnlocked)
    {
        var locked = new List<CharacterCustomizationItem>();

        foreach (var item in GetAllItems())
        {
            // Matching is by Type and Id, not by reference. Each item scans the whole unlocked
            // list, so the cost grows with both list sizes.
            if (!pUnlocked.Exists(x => x.Type == item.Type && x.Id == item.Id))
            {
                locked.Add(item);
            }
        }

        return locked;
    }

    private List<CharacterCustomizationItem> GetAllItems()
    {
        var items = new List<CharacterCustomizationItem>();
        // A null set throws here, whereas VerifyContent only logs it.
        items.AddRange(_allItems.Helmets.Entries);
        items.AddRange(_allItems.HelmetAttachments.Entries);
        items.AddRange(_allItems.Eyes.Entries);
        items.AddRange(_allItems.Noses.Entries);
        items.AddRange(_allItems.Mouths.Entries);
        return items;
    }
}
