/*
 * Settings asset with ad-wide switches and per-platform ids; Instance loads it lazily by file name
 * through AdNetworkSettingsHelper and falls back to a blank instance when no resource is found.
 */
using UnityEngine;

public class AdMobSettings : ScriptableObject {
    // Paths to settings assets.
    private const string settingsPathWithoutFinalFolder = "RenvoNix/AdMobMediation/Scripts/Advertising";
    private const string settingsPathFinalFolder = "Resources";
    private const string settingsFilenameWithoutExtension = "AdMobSettings";
    private const string settingsFileExtension = "asset";

    // Singleton.
    private static AdMobSettings instance;
    public static AdMobSettings Instance {
        get {
            // The loaded or created object is cached, so later reads return the same instance.
            if (instance == null) {
                instance = AdNetworkSettingsHelper.GetResourceInstance<AdMobSettings>(settingsPathWithoutFinalFolder, settingsPathFinalFolder, settingsFilenameWithoutExtension, settingsFileExtension);
            }

            return instance;
        }
    }

    // Settings.
	public bool gameUsesInterstitials;
    public bool enableDebugLogging;

    /// <summary>
    /// AdMobAdNetwork picks one of these by runtime platform; a null for the running platform makes
    /// it report NoAdsOnThisPlatform.
    /// </summary>
    public AdMobPerPlatformSettings androidSettings;
    public AdMobPerPlatformSettings iosSettings;
}
