/// <summary>
/// The network that served an ad; RequestPending while a fetch is under way.
/// </summary>
public enum AdMobMediationSource {
    RequestPending,
    AdMob,
    AdColony,
    Chartboost,
    InMobi,
    UnityAds,
    Vungle
}
