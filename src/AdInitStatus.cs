/// <summary>
/// Outcomes of ad setup: not yet run, unsupported platform, missing app key, done.
/// </summary>
public enum AdInitStatus {
    Uninitialized,
    NoAdsOnThisPlatform,
    NoAppKeyProvided,
    Initialized
}
