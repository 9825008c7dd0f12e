// Stands in for GoogleMobileAds.Api.InterstitialAd (Google Mobile Ads Unity plugin): one interstitial for one ad unit.
using System;

namespace GoogleMobileAds.Api {
    public class InterstitialAd {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string adUnitId;
        private readonly AdLoader loader = new AdLoader();

        public InterstitialAd(string adUnitId) {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) {
            loader.Load(adUnitId, () => OnAdLoaded?.Invoke(this, EventArgs.Empty),
                message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public bool IsLoaded() { return loader.loaded; }

        public string MediationAdapterClassName() { return loader.adapterClassName; }

        // Releases the ad: its events no longer reach anyone and it has nothing left to show.
        public void Destroy() {
            OnAdLoaded = null;
            OnAdFailedToLoad = null;
            OnAdOpening = null;
            OnAdClosed = null;
            OnAdLeavingApplication = null;
            loader.Take();
        }

        public void Show() {
            if (!loader.Take())
                return;
            // Opening and closing fire together on a later frame, unlike a real ad, which stays
            // open until the user closes it.
            AdEventQueue.Post(0f, () => {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
