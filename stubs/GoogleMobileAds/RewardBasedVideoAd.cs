// Stands in for GoogleMobileAds.Api.RewardBasedVideoAd (Google Mobile Ads Unity plugin): the one shared rewarded video.
using System;

namespace GoogleMobileAds.Api {
    public class RewardBasedVideoAd {
        private static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance {
            get {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly AdLoader loader = new AdLoader();

        private RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId) {
            // The request is ignored here; the plugin sends it with the load.
            loader.Load(adUnitId, () => OnAdLoaded?.Invoke(this, EventArgs.Empty),
                message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public bool IsLoaded() { return loader.loaded; }

        public string MediationAdapterClassName() { return loader.adapterClassName; }

        // The user watches the whole video.
        public void Show() {
            if (!loader.Take())
                return;
            AdEventQueue.Post(0f, () => {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                // The reward is fixed at 10 coins here; the plugin passes on what the ad unit
                // grants.
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 10 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
