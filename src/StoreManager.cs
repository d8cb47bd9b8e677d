using UnityEngine;

/// <summary>
/// The coin wallet, saved under GameEnums.totalCoins. Every change raises coinsUpdatedEvent so the
/// enabled CoinsStatus labels follow.
/// </summary>
public static class StoreManager
{
    public delegate void CoinsUpdated();
    public static event CoinsUpdated coinsUpdatedEvent;

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt(GameEnums.totalCoins, 0);
    }

    /// <summary>
    /// The flag is passed by the reward callers; every credit is saved and announced alike.
    /// </summary>
    public static void AddCoins(int coins, bool fromReward = false)
    {
        SetCoins(GetCoins() + coins);
    }

    public static void DeductCoins(int coins)
    {
        SetCoins(GetCoins() - coins);
    }

    static void SetCoins(int coins)
    {
        PlayerPrefs.SetInt(GameEnums.totalCoins, coins);
        if (coinsUpdatedEvent != null)
        {
            coinsUpdatedEvent();
        }
    }
}
