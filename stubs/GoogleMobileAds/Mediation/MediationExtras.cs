// Stands in for GoogleMobileAds.Api.Mediation.MediationExtras (Google Mobile Ads Unity plugin): a network's extra request parameters.
namespace GoogleMobileAds.Api.Mediation {
    public abstract class MediationExtras {
    }
}
