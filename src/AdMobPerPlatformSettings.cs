/*
 * Holds one platform's AdMob app id, ad unit ids and Vungle settings.
 */
using System;

[Serializable]
public class AdMobPerPlatformSettings {
    public string appId;
    public string interstitialAdUnitId;
    public string rewardedAdUnitId;

    public VungleSettings vungleSettings;
}
