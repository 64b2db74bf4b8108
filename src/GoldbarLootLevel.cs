using System;

// One gold level of the goldbar loot: its price and how many items one loot gives
[Serializable]
public class GoldbarLootLevel
{
    public int Price;
    public int ItemCount;
}
