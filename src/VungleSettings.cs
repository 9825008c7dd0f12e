using System;

/// <summary>
/// Vungle placement ids, set per platform on the settings asset.
/// </summary>
[Serializable]
public class VungleSettings {
    public string interstialAdReferenceID;
    public string rewardedAdReferenceID;
}
