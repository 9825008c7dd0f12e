// Stands in for GoogleMobileAds.Api.AdFailedToLoadEventArgs (Google Mobile Ads Unity plugin).
using System;

namespace GoogleMobileAds.Api {
    public class AdFailedToLoadEventArgs : EventArgs {
        public string Message { get; set; }
    }
}
