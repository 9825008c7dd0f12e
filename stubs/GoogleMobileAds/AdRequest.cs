// Stands in for GoogleMobileAds.Api.AdRequest and its Builder (Google Mobile Ads Unity plugin).
using System.Collections.Generic;
using GoogleMobileAds.Api.Mediation;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        private readonly List<string> keywords;
        private readonly List<MediationExtras> mediationExtras;

        private AdRequest(List<string> keywords, List<MediationExtras> mediationExtras) {
            this.keywords = keywords;
            this.mediationExtras = mediationExtras;
        }

        public class Builder {
            private readonly List<string> keywords = new List<string>();
            private readonly List<MediationExtras> mediationExtras = new List<MediationExtras>();

            public Builder AddKeyword(string keyword) {
                keywords.Add(keyword);
                return this;
            }

            public Builder AddMediationExtras(MediationExtras extras) {
                mediationExtras.Add(extras);
                return this;
            }

            public AdRequest Build() {
                return new AdRequest(new List<string>(keywords), new List<MediationExtras>(mediationExtras));
            }
        }
    }
}
