public class LevelData
{
    private const string KEY_MAX_LEVEL = "max_level";

    // Session flag: the next start begins at level 1
    public bool StartFromBeginning { get; set; }

    public int GetMaxCompletedLevel()
    {
        return PlayerPrefsElite.GetInt(KEY_MAX_LEVEL);
    }

    public void SetMaxLevel(int pLevel)
    {
        PlayerPrefsElite.SetInt(KEY_MAX_LEVEL, pLevel);
    }
}
