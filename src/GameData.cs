/// <summary>
/// Bundles the four data objects one game shares, each created once in the constructor; only
/// AssetsData gets the item set, and no outside code can reassign them.
/// </summary>
public class GameData
{
    public ApplicationData ApplicationData { get; private set; }
    public LevelData LevelData { get; private set; }
    public GoldData GoldData { get; private set; }
    public AssetsData AssetsData { get; private set; }

    public GameData(AllCustomizationItems pAllItems)
    {
        ApplicationData = new ApplicationData();
        LevelData = new LevelData();
        GoldData = new GoldData();
        AssetsData = new AssetsData(pAllItems);
    }
}
