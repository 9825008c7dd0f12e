/*
 * Shows AdMob ads by named placement and reports their lifecycle to Unity Analytics. ShowAd finds
 * a placement's index in AdPlacements and uses the parallel AdIsIncentivized flag to choose a
 * rewarded video or an interstitial. It tells the shared tracker before showing the ad. The
 * tracker registers itself as the AdMob event client when its static field is initialized and
 * builds a base event dictionary for each ad. It turns AdMob callbacks into ad_complete, ad_skip,
 * post_ad_action or ad_failed_to_load events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public static class AdCentral
{
    public enum AdPlacementID
    {
        Ad1Launch,
        Ad2FreeGame,
        Ad3MoreGame,
        Ad4Trailers,
        Ad5Death,
        Ad6PowerUp
    }

    /// <summary>
    /// These names must stay in the same order as AdPlacementID and AdIsIncentivized, because
    /// lookups go by index.
    /// </summary>
    public static string[] AdPlacements = new string[] {
        "Ad1Launch",
        "Ad2FreeGame",
        "Ad3MoreGame",
        "Ad4Trailers",
        "Ad5Death",
        "Ad6PowerUp" };

    //Indicates which Ad placements should use a Rewarded video. 
    public static bool[] AdIsIncentivized = new bool[] { 
        true, 
        false, 
        false, 
        false, 
        true, 
        true };

    private static AdMobAnalyticsTracker tracker = new AdMobAnalyticsTracker ();

    //Chooses between incentivized or interstitial video, depending on AdIsIncentivized
    public static void ShowAd (string adPlacement) {
        // An unknown name gives index -1, which throws here. For example, "Ad5Death" is index 4
        // and incentivized, so a rewarded video is shown if one is ready; otherwise an
        // interstitial is shown.
        bool incentive = AdIsIncentivized [IndexOfAdPlacement(adPlacement)];

        if (incentive && AdMobAdNetwork.IsRewardedVideoReady ()) {
            tracker.InvokingVideo (adPlacement, true);
            AdMobAdNetwork.ShowRewardedVideo ();
        } else {
            tracker.InvokingVideo (adPlacement, false);
            AdMobAdNetwork.ShowInterstitial ();
        }
    }

    public static int IndexOfAdPlacement(string placementName) {
        return System.Array.IndexOf (AdPlacements, placementName);
    }

    public class AdMobAnalyticsTracker : AdMobEventClient {
        string placementId;
        /// <summary>
        /// Counts the ads invoked since this tracker was created; each ShowAd adds one before the
        /// event data is built.
        /// </summary>
        int ad_this_session;
        bool earnedReward;

        /// <summary>
        /// Shared by all events and rebuilt for each ad, so later callbacks report the placement of
        /// the most recently invoked ad.
        /// </summary>
        Dictionary<string, object> eventData = new Dictionary<string, object>();

        public AdMobAnalyticsTracker() {

            AdMobAdNetwork.SetClient (this);

        }



        /// <summary>
        /// Invokes the video ad. Triggered when AdCentral.ShowAd () is called. Records placement ID and ad network. 
        /// </summary>
        /// <param name="placementId">Placement identifier.</param>
        /// <param name="rewarded">If set to <c>true</c> if the ad is rewarded or not.</param>
        public void InvokingVideo(string placementId, bool rewarded) {

            ad_this_session += 1;

            SetBaseEventData (placementId, rewarded);

            // Reset for each ad so that a reward from an earlier ad cannot mark this one complete.
            earnedReward = false;

            RecordAdAnalyticEvent ("ad_start");

        }


        /// Receives event callbacks from AdMob.
        /// See https://developers.google.com/admob/unity/interstitial#load_an_interstitial_ad and
        /// https://developers.google.com/admob/unity/rewarded-video-js#implementing_the_reward-based_video_interface
        /// for documentation concerning event arguments and meaning


        public void OnAdMobEvent (AdMobAdEvent eventType, System.EventArgs args) {
            switch (eventType) {
            case AdMobAdEvent.RewardUser:
                earnedReward = true;
                break;

            case AdMobAdEvent.RewardedAdLeavingApplication:
            case AdMobAdEvent.InterstitialAdLeftApplication:
                RecordAdAnalyticEvent ("post_ad_action");
                break;

            // A rewarded video counts as complete only if RewardUser arrived before it closed;
            // otherwise it counts as skipped.
            case AdMobAdEvent.RewardedAdClosed:
                if (earnedReward)
                    RecordAdAnalyticEvent ("ad_complete");
                else
                    RecordAdAnalyticEvent ("ad_skip");
                break;

            case AdMobAdEvent.InterstitialAdClosed:
                RecordAdAnalyticEvent ("ad_complete");
                break;

            case AdMobAdEvent.RewardedAdFailedToLoad:
            case AdMobAdEvent.InterstitialAdFailedToLoad:
                string message = (args as GoogleMobileAds.Api.AdFailedToLoadEventArgs).Message;
                RecordAdAnalyticEvent ("ad_failed_to_load", "reason", message);
                break;
            }
        }

        private void SetBaseEventData(string placementId, bool rewarded) {
            eventData.Clear ();
            eventData.Add ("rewarded", rewarded);
            // The network follows the kind of ad actually shown, which is an interstitial when
            // ShowAd found no rewarded video ready.
            eventData.Add ("network", (rewarded ? AdMobAdNetwork.RewardedVideoSource() : AdMobAdNetwork.InterstitialAdSource()).ToString());
            eventData.Add ("placement_id", placementId);
            eventData.Add ("ad_this_session", ad_this_session);
            eventData.Add ("App Version", Application.version);

        }

    
        private void RecordAdAnalyticEvent(string event_name) {
            Analytics.CustomEvent (event_name, eventData);
        }

        /// <summary>
        /// The extra key is added for this one event and removed afterwards, so the base data stays
        /// the same for later callbacks.
        /// </summary>
        private void RecordAdAnalyticEvent(string event_name, string temporary_key, object value) {

            eventData.Add (temporary_key, value);
            Analytics.CustomEvent (event_name, eventData);
            eventData.Remove (temporary_key);

        }
    }

}
