using UnityEngine;

/// <summary>
/// The golden cube currency, saved under "Currency" as _GoldPickup writes it.
/// </summary>
public static class BlockCurrency
{
    private const string Key = PlayerPrefsData.CubesPickup;

    public static int Balance
    {
        get { return PlayerPrefs.GetInt(Key); }
    }

    public static void Add(int amount)
    {
        PlayerPrefs.SetInt(Key, Balance + amount);
    }
}
