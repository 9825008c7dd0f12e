// Stands in for the Google Mobile Ads SDK's ad loading shared by both ad formats: a request takes a
// moment and loads when the SDK was initialized and the unit id is set; AdMob itself serves the ad.
using System;

namespace GoogleMobileAds.Api {
    internal class AdLoader {
        private const float LoadSeconds = 0.5f;
        private const string AdMobAdapter = "com.google.ads.mediation.admob.AdMobAdapter";

        public bool loaded;
        public string adapterClassName;

        public void Load(string adUnitId, Action onLoaded, Action<string> onFailed) {
            loaded = false;
            adapterClassName = null;
            string error = string.IsNullOrEmpty(MobileAds.appId) ? "MobileAds.Initialize was not called"
                : string.IsNullOrEmpty(adUnitId) ? "No ad unit id" : null;
            AdEventQueue.Post(LoadSeconds, () => {
                if (error != null) {
                    onFailed(error);
                    return;
                }
                loaded = true;
                adapterClassName = AdMobAdapter;
                onLoaded();
            });
        }

        // Uses up the loaded ad; false when there is none.
        public bool Take() {
            bool had = loaded;
            loaded = false;
            return had;
        }
    }
}
