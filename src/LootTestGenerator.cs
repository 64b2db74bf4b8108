/*
 * Loot test bench on a fresh GameData with cleared assets. Each Space press rolls goldbar loot for
 * CurrentGoldLevel, stores it as the current loot boxes, unlocks one random item from it and
 * raises the level. Down logs the stored loot names.
 */
using UnityEngine;

public class LootTestGenerator : MonoBehaviour
{
    [SerializeField]
    private GoldbarLootConfig _lootConf = null;

    [SerializeField]
    private AllCustomizationItems _allItems = null;

    private GameData _data;

    public int CurrentGoldLevel = 1;

    void Start()
    {
        _data = new GameData(_allItems);
        _data.AssetsData.ClearData();

        _lootConf.VerifyContent();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) {
            SpawnItems();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            ReadAndUnlock();
        }
    }

    private void ReadAndUnlock()
    {
        var currentLoot = _data.AssetsData.GetCurrentLootBoxes();

        foreach (var item in currentLoot)
        {
            Debug.Log("name " + item.name);
        }
    }

    private void SpawnItems()
    {
        var unlockedItems = _data.AssetsData.GetUnlockedItems();
        var itemsLoot = _lootConf.GetRandomItems(CurrentGoldLevel, unlockedItems);

        // An empty roll only logs and returns, so neither the loot boxes nor CurrentGoldLevel
        // change.
        if (itemsLoot.Count == 0)
        {
            Debug.Log("No more items :(");
            return;
        }

        _data.AssetsData.SetCurrentLootBoxes(itemsLoot);

        var itemToStore = itemsLoot.RandomItem();

        foreach (var item in itemsLoot)
        {
            Debug.Log("Generated item type: " + item.name);
        }

        Debug.Log("Storing item name " + itemToStore.name);

        // The unlocked item becomes part of the unlocked list passed into the next roll.
        _data.AssetsData.UnlockItem(itemToStore);
        CurrentGoldLevel++;
    }
}
