// Stands in for GoogleMobileAds.Api.Mediation.Vungle.VungleInterstitialMediationExtras (Vungle mediation adapter): interstitial placements.
namespace GoogleMobileAds.Api.Mediation.Vungle {
    public class VungleInterstitialMediationExtras : MediationExtras {
        private string[] placements;

        public void SetAllPlacements(string[] placements) {
            this.placements = placements;
        }
    }
}
