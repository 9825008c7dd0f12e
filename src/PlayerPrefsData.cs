/// <summary>
/// Names of saved keys shared between scripts.
/// </summary>
public static class PlayerPrefsData
{
    public const string CubesPickup = "Currency";
}
