// Stands in for GoogleMobileAds.Api.Mediation.AppLovin.AppLovin (AppLovin mediation adapter for the Google Mobile Ads Unity plugin).
namespace GoogleMobileAds.Api.Mediation.AppLovin {
    public static class AppLovin {
        internal static bool initialized;

        public static void Initialize() {
            initialized = true;
        }
    }
}
