/// <summary>
/// Reads and writes the gold level, goldbar coins and bank coins through PlayerPrefsElite under
/// fixed keys, keeping no state of its own. The gold level falls back to 1 when never saved. Adding
/// and withdrawing read the stored value and write the sum or difference without bounds, so
/// withdrawing more than the balance stores a negative number.
/// </summary>
public class GoldData
{
    private const string KEY_GOLD_LEVEL = "gold_level";
    private const string KEY_GOLDBAR_COINS = "goldbar_coins";
    private const string KEY_BANK_COINS = "bank_coins";

    public int GetGoldLevel()
    {
        return PlayerPrefsElite.HasKey(KEY_GOLD_LEVEL) ? PlayerPrefsElite.GetInt(KEY_GOLD_LEVEL) : 1;
    }

    public void SetGoldLevel(int pLevel)
    {
        PlayerPrefsElite.SetInt(KEY_GOLD_LEVEL, pLevel);
    }

    public int GetGoldbarCoins()
    {
        return PlayerPrefsElite.GetInt(KEY_GOLDBAR_COINS);
    }

    public void AddCoinsToGoldbar(int pCoins)
    {
        PlayerPrefsElite.SetInt(KEY_GOLDBAR_COINS, GetGoldbarCoins() + pCoins);
    }

    public void ClearGoldbar()
    {
        PlayerPrefsElite.SetInt(KEY_GOLDBAR_COINS, 0);
    }

    public int GetBankCoins()
    {
        return PlayerPrefsElite.GetInt(KEY_BANK_COINS);
    }

    public void WithdrawFromBank(int pCoins)
    {
        PlayerPrefsElite.SetInt(KEY_BANK_COINS, GetBankCoins() - pCoins);
    }
}
