// Stands in for GoogleMobileAds.Api.Reward (Google Mobile Ads Unity plugin): what a watched rewarded ad grants.
using System;

namespace GoogleMobileAds.Api {
    public class Reward : EventArgs {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
