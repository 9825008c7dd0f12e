// Stands in for GoogleMobileAds.Api.MobileAds (Google Mobile Ads Unity plugin): starting the SDK with the app id.
namespace GoogleMobileAds.Api {
    public static class MobileAds {
        internal static string appId;

        public static void Initialize(string appId) {
            MobileAds.appId = appId;
        }
    }
}
