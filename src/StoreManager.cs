using UnityEngine;

/// <summary>
/// The coin purse, kept in PlayerPrefs under StaticVariables.Totalcash. Listeners such as
/// CoinsStatus redraw on coinsUpdatedEvent.
/// </summary>
public static class StoreManager
{
    public delegate void CoinsUpdated();
    public static event CoinsUpdated coinsUpdatedEvent;

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt(StaticVariables.Totalcash);
    }

    public static void AddCoins(int _coins, bool _raiseEvent)
    {
        PlayerPrefs.SetInt(StaticVariables.Totalcash, GetCoins() + _coins);
        if (_raiseEvent && coinsUpdatedEvent != null)
        {
            coinsUpdatedEvent();
        }
    }

    public static void DeductCoins(int _coins)
    {
        PlayerPrefs.SetInt(StaticVariables.Totalcash, GetCoins() - _coins);
        if (coinsUpdatedEvent != null)
        {
            coinsUpdatedEvent();
        }
    }
}
