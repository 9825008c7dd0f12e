// Stands in for GoogleMobileAds.Api.Mediation.Vungle.VungleRewardedVideoMediationExtras (Vungle mediation adapter): rewarded placements.
namespace GoogleMobileAds.Api.Mediation.Vungle {
    public class VungleRewardedVideoMediationExtras : MediationExtras {
        private string[] placements;

        public void SetAllPlacements(string[] placements) {
            this.placements = placements;
        }
    }
}
