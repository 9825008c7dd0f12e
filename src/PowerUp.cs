using UnityEngine;

/// <summary>
/// The power-ups the player holds, counted in PlayerPrefs under "PowerUps".
/// </summary>
public static class PowerUp {

    private const string Key = "PowerUps";

    private static bool noPowerUp;

    // Checks whether the player holds none; GetNoPowerUp gives the answer.
    public static void NoPowerUp() {
        noPowerUp = PlayerPrefs.GetInt(Key) <= 0;
    }

    public static bool GetNoPowerUp() {
        return noPowerUp;
    }

    // The run is over: held power-ups are dropped.
    public static void PlayerDied() {
        PlayerPrefs.DeleteKey(Key);
    }

    // One held power-up is spent to replay the level.
    public static void Reset() {
        PlayerPrefs.SetInt(Key, PlayerPrefs.GetInt(Key) - 1);
    }
}
