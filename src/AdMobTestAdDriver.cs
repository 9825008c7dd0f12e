/*
 * Drives a test scene. It shows rewarded and interstitial ad state on two buttons and registers
 * itself as the ad network's single client in Start. It then updates button text and clickability
 * from each event it receives, while button clicks simply ask the network to show an ad.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdMobTestAdDriver : MonoBehaviour, AdMobEventClient {
    // Our UI components.
    public Button rewardedAdButton;                   // The button to try to display the rewarded ad immediately.
    public Text rewardedButtonText;                   // The text that is on the rewarded button.
    public Button interstitialAdButton;               // The button to try to the display the interstitial ad immediately.
    public Text interstitialAdText;                   // The text that is on the interstitial button.

    // The "prize".
    public GameObject rewardedObject;
    public Text rewardedText;

    // Main:
    void Start() {
        rewardedButtonText.text = "Fetching rewarded ad";
        // Both buttons start disabled and only become clickable when a matching Loaded event
        // arrives.
        rewardedAdButton.interactable = false;
		if (!AdMobAdNetwork.gameUsesInterstitials) {
			interstitialAdText.text = "Game does not use interstitials";
		} else {
			interstitialAdText.text = "Fetching interstitial ad";
		}

		// When initialization did not finish, the status name, such as NoAppKeyProvided, replaces
		// both labels so the reason is visible.
		if (AdMobAdNetwork.initStatus != AdInitStatus.Initialized) {
			rewardedButtonText.text = AdMobAdNetwork.initStatus.ToString ();
			interstitialAdText.text = AdMobAdNetwork.initStatus.ToString ();
		}

        interstitialAdButton.interactable = false;
        rewardedObject.SetActive(false);

        // Events raised before this call are not seen here; registering a second client replaces
        // this one and logs an error.
        AdMobAdNetwork.SetClient(this);
    }

    // Event Client:
    public void OnAdMobEvent(AdMobAdEvent eventType, EventArgs args) {
        Debug.LogFormat("AdMobAdEvent.{0}", eventType);

        // Events without a case here, such as opening, started or leaving application, only
        // produce the log line above.
        switch (eventType) {
            case AdMobAdEvent.RewardedAdLoaded:
                rewardedButtonText.text = String.Format("Watch rewarded ad from {0}", AdMobAdNetwork.RewardedVideoSource());
                rewardedAdButton.interactable = true;
                break;
            case AdMobAdEvent.RewardedAdFailedToLoad:
                // The cast relies on the network passing AdFailedToLoadEventArgs with this event
                // type.
                rewardedButtonText.text = String.Format("Rewarded ad failed to load. Reason: {0}. Fetching new one.", (args as AdFailedToLoadEventArgs).Message);
                rewardedAdButton.interactable = false;
                break;
            // With autofetch on, the network starts a new fetch right after this event, so the
            // button stays off until the next Loaded.
            case AdMobAdEvent.RewardedAdClosed:
                rewardedButtonText.text = String.Format("Ad was from {0}. Fetching new rewarded ad", AdMobAdNetwork.RewardedVideoSource());
                rewardedAdButton.interactable = false;
                break;
            case AdMobAdEvent.RewardUser:
                // RewardUser carries the Reward as its args; the prize object is shown and stays
                // active.
                Reward reward = args as Reward;
                rewardedText.text = String.Format("You've earned {0} {1}!", reward.Amount, reward.Type);
                rewardedObject.SetActive(true);
                break;
            case AdMobAdEvent.InterstitialAdLoaded:
                interstitialAdText.text = String.Format("Watch interstitial ad from {0}", AdMobAdNetwork.InterstitialAdSource());
                interstitialAdButton.interactable = true;
                break;
            case AdMobAdEvent.InterstitialAdFailedToLoad:
                interstitialAdText.text = String.Format("Interstitial failed to load. Reason: {0}. Fetching new one.", (args as AdFailedToLoadEventArgs).Message);
                interstitialAdButton.interactable = false;
                break;
            case AdMobAdEvent.InterstitialAdClosed:
                interstitialAdText.text = String.Format("Ad was from {0}. Fetching new interstitial", AdMobAdNetwork.InterstitialAdSource());
                interstitialAdButton.interactable = false;
                break;
        }
    }

    // UI's button methods:
    public void ShowRewardedAd() {
        // The result is ignored; when no ad is loaded, the network only logs.
        AdMobAdNetwork.ShowRewardedVideo();
    }

    public void ShowInterstitialAd() {
        AdMobAdNetwork.ShowInterstitial();
    }
}
