using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.AppLovin;
using GoogleMobileAds.Api.Mediation.Vungle;
using UnityEngine;

/// <summary>
/// Events forwarded to the single client; the args passed along are AdFailedToLoadEventArgs for the
/// two FailedToLoad events, Reward for RewardUser, and plain EventArgs otherwise.
/// </summary>
public enum AdMobAdEvent {
    // Rewarded:
    RewardedAdLoaded,
    RewardedAdFailedToLoad,
    RewardedAdOpening,
    RewardedAdStarted,
    RewardUser,
    RewardedAdClosed,
    RewardedAdLeavingApplication,

    // Interstitial:
    InterstitialAdLoaded,
    InterstitialAdFailedToLoad,
    InterstitialAdOpened,
    InterstitialAdClosed,
    InterstitialAdLeftApplication
}

/// <summary>
/// Static ad layer: picks this device's settings, starts the SDK and mediation adapters, keeps one
/// rewarded and one interstitial ad object, and refetches after close or load failure when
/// autofetch is set.
/// </summary>
public static class AdMobAdNetwork {
    // Top-level settings:
    private static AdMobPerPlatformSettings currentPlatform;             // This device's settings
	public static bool gameUsesInterstitials { get; private set; }

    // Ad Objects:
    private static RewardBasedVideoAd rewardBasedVideo;  // The rewarded video.
    private static InterstitialAd interstitial;          // The interstitial.

    // Source of shown ad:
    private static AdMobMediationSource rewardedAdSource;
    private static AdMobMediationSource interstitialAdSource;

    // Client:
    private static AdMobEventClient client;              // Who to notify of events

    private static Dictionary<string, int> adShowCounts;

    #region Event Handlers
    private static EventHandler<EventArgs> rewardedLoadedHandler;
    private static EventHandler<AdFailedToLoadEventArgs> rewardedFailedToLoadHandler;
    private static EventHandler<EventArgs> rewardedOpeningHandler;
    private static EventHandler<EventArgs> rewardedStartedHandler;
    private static EventHandler<Reward> rewardedRewardedHandler;
    private static EventHandler<EventArgs> rewardedClosedHandler;
    private static EventHandler<EventArgs> rewardedLeavingApplicationHandler;
    private static EventHandler<EventArgs> interstitialLoadedHandler;
    private static EventHandler<AdFailedToLoadEventArgs> interstitialFailedToLoadHandler;
    private static EventHandler<EventArgs> interstitialOpenedHandler;
    private static EventHandler<EventArgs> interstitialClosedHandler;
    private static EventHandler<EventArgs> interstitialLeftApplicationHandler;
    #endregion

    // Extra mediation parameters we want to add to every fetch request.
    private static List<GoogleMobileAds.Api.Mediation.MediationExtras> extraInterstitialAdParameters =
        new List<GoogleMobileAds.Api.Mediation.MediationExtras>();
    private static List<GoogleMobileAds.Api.Mediation.MediationExtras> extraRewardedAdParameters =
        new List<GoogleMobileAds.Api.Mediation.MediationExtras>();

	public static bool autofetch = true;                // Pull in a new ad when the current one is closed?
	private static bool logging = false;                // Output messages to the debug console? (off by default)
	public static AdInitStatus initStatus = AdInitStatus.Uninitialized;

    // --------------------------- Initialize ------------------------------------------

    [RuntimeInitializeOnLoadMethod]
    static void Initialize() {
        // Determine the current platform
        currentPlatform = GetCurrentPlatform();
        // Only Android and iPhone have settings, so the editor and desktop players stop here with
        // ad objects left null.
        if (currentPlatform == null) {
            Debug.LogWarningFormat("Unable to display admob ads in the {0}", Application.platform);
            initStatus = AdInitStatus.NoAdsOnThisPlatform;
            return;
        }

		// An app id and a rewarded unit id are both required; the interstitial unit id is not
		// checked here.
		if (string.IsNullOrEmpty (currentPlatform.appId) || string.IsNullOrEmpty(currentPlatform.rewardedAdUnitId)) {
			initStatus = AdInitStatus.NoAppKeyProvided;
			return;
		}

        // AdMob SDK init
        MobileAds.Initialize(currentPlatform.appId);

        // Other mediation network SDK setup
        SetCustomParametersForMediatedNetworks();

        // Connect to Rewarded Objects and set their Callbacks
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Callbacks are attached once to the shared rewarded instance, which is why they are not
        // reattached on each fetch.
        SetRewardedVideoCallbacks();

		// The status is set before the first fetch so that callbacks triggered by it already see
		// Initialized.
		initStatus = AdInitStatus.Initialized;

		if (autofetch) {
			FetchRewardedVideo();
			FetchInterstitial();
		}
    }

    /// <summary>
    /// Also copies the interstitial flag and logging flag from the settings asset, so those are
    /// known even on platforms without ads.
    /// </summary>
    private static AdMobPerPlatformSettings GetCurrentPlatform() {
		AdMobSettings settings = AdMobSettings.Instance;
		gameUsesInterstitials = settings.gameUsesInterstitials;
		logging = settings.enableDebugLogging;

		if (Application.platform == RuntimePlatform.Android)
			return settings.androidSettings;
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			return settings.iosSettings;
		else
			return null;
	}

    private static void SetCustomParametersForMediatedNetworks() {
        SetCustomParametersForAppLovin();
        SetCustomParametersForVungle();
    }

    /// <summary>
    /// Builds a fresh request from the current extras list, so extras added after startup go into
    /// the next fetch.
    /// </summary>
    private static AdRequest CreateAdRequest(List<GoogleMobileAds.Api.Mediation.MediationExtras> mediationExtras) {
        AdRequest.Builder builder = new AdRequest.Builder();

        builder = builder.AddKeyword("game");    // Target the game game.

        // Add mediation extras.
		for (int i = 0; i < mediationExtras.Count; i++) {
			builder = builder.AddMediationExtras(mediationExtras[i]);
		}

        // Build and return.
        return builder.Build();
    }
    
    // Rewarded Video.
    public static void FetchRewardedVideo() {
		// With no settings, or with empty ids, Initialize stopped before making the rewarded ad.
		if (currentPlatform == null || rewardBasedVideo == null) {
			Log ("Can't fetch rewarded video; initStatus = {0}", initStatus);
			return;
		}

        // Marks the source as pending until the loaded callback fills it in from the adapter name.
        rewardedAdSource = AdMobMediationSource.RequestPending;
        Log("Fetching Rewarded Ad");
        AdRequest request = CreateAdRequest(extraRewardedAdParameters);   // Make a new one each request to allow lets you have fresh extras in each one
        rewardBasedVideo.LoadAd(request, currentPlatform.rewardedAdUnitId);
    }

    /// <summary>
    /// Returns true only when a loaded ad was actually shown.
    /// </summary>
    public static bool ShowRewardedVideo() {
		if (currentPlatform == null || rewardBasedVideo == null) {
			Log ("Can't show rewarded video; initStatus = {0}", initStatus);
			return false;
		}

        // See comment to DecipherSource below.
        if (rewardBasedVideo.IsLoaded()) {
            Log("Showing Rewarded Ad from {0}", rewardedAdSource);
            rewardBasedVideo.Show();
            return true;
        } else {
            // The source hasn't yet been filled in, because the ad hasn't fetched. So just directly get the adapter and say that.
            Log("No Rewarded Ad available (from \"{0}\")", rewardBasedVideo.MediationAdapterClassName());
        }
        return false;
    }

    public static AdMobMediationSource RewardedVideoSource() { return rewardedAdSource; }

    /// <summary>
    /// False until a successful Initialize has made the rewarded ad.
    /// </summary>
    public static bool IsRewardedVideoReady() {
        return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
    }

    // Interstitial.
    public static void FetchInterstitial() {
        // Skipped when the settings turn interstitials off, so interstitial stays null in that
        // case.
        if (currentPlatform == null || !gameUsesInterstitials) {
			Log ("Can't fetch interstitial ad; initStatus = {0}; game uses interstitials = {1}", initStatus, gameUsesInterstitials);
			return;
		}

		interstitialAdSource = AdMobMediationSource.RequestPending;
		Log ("Fetching Interstitial Ad");
		// Each fetch destroys the old InterstitialAd, makes a new one and attaches callbacks to it;
		// the handlers read the static field, so they refer to the newest one.
		if (interstitial != null)
			interstitial.Destroy ();
		interstitial = new InterstitialAd (currentPlatform.interstitialAdUnitId);
		SetInterstitialCallbacks (interstitial);
		AdRequest request = CreateAdRequest (extraInterstitialAdParameters);   // Make a new one each request to allow lets you have fresh extras in each one
		interstitial.LoadAd (request);
	}

    public static bool ShowInterstitial() {
		if (currentPlatform == null || !gameUsesInterstitials || interstitial == null) {
			Log ("Can't show interstitial ad; initStatus = {0}; game uses interstitials = {1}", initStatus, gameUsesInterstitials);
			return false;
		}

        // See comment to DecipherSource below.
        if (interstitial.IsLoaded()) {
            Log("Showing Interstitial Ad from {0}", interstitialAdSource.ToString());
            interstitial.Show();
            return true;
        } else {
            // The source hasn't yet been filled in, because the ad hasn't fetched. So just directly get the adapter and say that.
            Log("No Interstitial Ad available (from \"{0}\")", interstitial.MediationAdapterClassName());
        }
        return false;
    }

    public static AdMobMediationSource InterstitialAdSource() { return interstitialAdSource; }

    /// <summary>
    /// Null until the first interstitial fetch, which never happens when interstitials are off or
    /// on unsupported platforms.
    /// </summary>
    public static bool IsInterstitialAdReady() {
        if (interstitial == null)
            return false;
        else
            return interstitial.IsLoaded();
    }

    // For some reason the reported Mediation Adapter Class Names aren't the official Google mediation adapters. So I have to work on what they actually report.
    private static AdMobMediationSource DecipherSource(string rawSource) {
        return InternalDecipherSource(rawSource);
    }

    /// <summary>
    /// An empty or unknown adapter name counts as AdMob.
    /// </summary>
    private static AdMobMediationSource InternalDecipherSource(string rawSource) {
        if (string.IsNullOrEmpty(rawSource))
            return AdMobMediationSource.AdMob;

        // Determine which network. Note these we in a console test environment.
        switch (rawSource) {
            case "com.jirbo.adcolony.AdColonyAdapter":
                return AdMobMediationSource.AdColony;
            case "com.google.ads.mediation.admob.AdMobAdapter":
                return AdMobMediationSource.AdMob;
            case "com.google.ads.mediation.chartboost.ChartboostAdapter":
                return AdMobMediationSource.Chartboost;
            case "com.google.ads.mediation.inmobi.InMobiAdapter":
                return AdMobMediationSource.InMobi;
            case "com.google.ads.mediation.unity.UnityAdapter":
                return AdMobMediationSource.UnityAds;
            case "com.vungle.mediation.VungleAdapter":           // Vungle Rewarded is com.vungle.mediation.VungleAdapter
            case "com.vungle.mediation.VungleInterstitialAdapter":       // Vungle Interstitial is com.vungle.mediation.VungleInterstitialAdapter  — they are two different things. Why? No one knows.
                return AdMobMediationSource.Vungle;
            default:
                return AdMobMediationSource.AdMob;
        }
    }

    // The logging method.
    private static void Log(string format, params object[] arg) {
        if (logging) {
            string message = string.Format(format, arg);
            Debug.LogFormat("[AdMob: {0}] {1}", Time.realtimeSinceStartup, message);
        }
    }

    /// <summary>
    /// Sets the client. Our ad responses will be sent to the set client. Editor-script will be automatically set by the AdMobTestAdDriver, and used if that is included in your scene. Otherwise, you can manually set this in your own game-code.
    /// </summary>
    /// <param name="newClient">New client.</param>
    public static void SetClient(AdMobEventClient newClient) {
		// Only one client is kept; setting null clears it without the error log.
		if (client != null && newClient != null) {
			Debug.LogErrorFormat ("Setting a new AdMobEventClient; current code only handles one client; discarding old client!");
		}
        client = newClient;
    }

    private static void AlertClient(AdMobAdEvent eventType, EventArgs args) {
        if (client != null) {
            client.OnAdMobEvent(eventType, args);
        }
    }

    // -------------------------------- Rewarded Ads -------------------------------------

    private static void SetRewardedVideoCallbacks() {
        rewardBasedVideo.OnAdLoaded += OnRewardedAdLoaded;
        rewardBasedVideo.OnAdFailedToLoad += OnRewardedAdFailedToLoad;
        rewardBasedVideo.OnAdOpening += OnRewardedAdOpening;
        rewardBasedVideo.OnAdStarted += OnRewardedAdStarted;
        rewardBasedVideo.OnAdRewarded += OnRewardedAdRewarded;
        rewardBasedVideo.OnAdClosed += OnRewardedAdClosed;
        rewardBasedVideo.OnAdLeavingApplication += OnRewardedAdLeavingApplication;
    }

    private static void OnRewardedAdLoaded(object sender, EventArgs args) {
        rewardedAdSource = DecipherSource(rewardBasedVideo.MediationAdapterClassName());

        Log("Rewarded Ad Loaded from {0} (\"{1}\").", rewardedAdSource, rewardBasedVideo.MediationAdapterClassName());
        AlertClient(AdMobAdEvent.RewardedAdLoaded, args);
    }

    private static void OnRewardedAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        // The message is argument 0 and the adapter name argument 1, matching the placeholders out
        // of order.
        Log("Rewarded Ad Failed to Load from \"{1}\"; message: {0}.", args.Message, rewardBasedVideo.MediationAdapterClassName());
        AlertClient(AdMobAdEvent.RewardedAdFailedToLoad, args);

        // Request a new one (though the AdColony adaptor has thrown weird errors that may tell me to poll infrequently)
        if (autofetch)
            FetchRewardedVideo();
    }

    private static void OnRewardedAdOpening(object sender, EventArgs args) {
        Log("Rewarded Ad Opened from {0}", rewardedAdSource);
        AlertClient(AdMobAdEvent.RewardedAdOpening, args);
    }

    private static void OnRewardedAdStarted(object sender, EventArgs args) {
        Log("Rewarded Ad Started from {0}", rewardedAdSource);
        AlertClient(AdMobAdEvent.RewardedAdStarted, args);
    }

    private static void OnRewardedAdRewarded(object sender, Reward args) {
        Log("Should reward user with {0} of {1} from {2}", args.Type, args.Amount, rewardedAdSource);
        AlertClient(AdMobAdEvent.RewardUser, args);
    }

    private static void OnRewardedAdClosed(object sender, EventArgs args) {
        Log("Rewarded Ad Closed from {0}.", rewardedAdSource);
        // Get a new rewarded video (the Vungle plarform is odd, always-returns loaded and doesn't send closed events)
        AlertClient(AdMobAdEvent.RewardedAdClosed, args);
        if (autofetch)
            FetchRewardedVideo();
    }

    private static void OnRewardedAdLeavingApplication(object sender, EventArgs args) {
        Log("Rewarded Ad Leaving Application from {0}.", rewardedAdSource);
        AlertClient(AdMobAdEvent.RewardedAdLeavingApplication, args);
    }

    // ------------------------- Interstitial Callbacks ------------------------------
    private static void SetInterstitialCallbacks(InterstitialAd the_interstitial) {
        the_interstitial.OnAdLoaded += OnInterstitialAdLoaded;
        the_interstitial.OnAdFailedToLoad += OnInterstitialAdFailedToLoad;
        the_interstitial.OnAdOpening += OnInterstitialAdOpened;
        the_interstitial.OnAdClosed += OnInterstitialAdClosed;
        the_interstitial.OnAdLeavingApplication += OnInterstitialAdLeftApplication;
    }

    private static void OnInterstitialAdLoaded(object sender, EventArgs args) {
        interstitialAdSource = DecipherSource(interstitial.MediationAdapterClassName());

        Log("Interstitial Ad Loaded from {0} (\"{1}\")", interstitialAdSource, interstitial.MediationAdapterClassName());
        AlertClient(AdMobAdEvent.InterstitialAdLoaded, args);
    }

    private static void OnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        Log("Interstitial Ad Failed to Load from \"{1}\"; message: {0}.", args.Message, interstitial.MediationAdapterClassName());
        AlertClient(AdMobAdEvent.InterstitialAdFailedToLoad, args);

        if (autofetch)
            FetchInterstitial();
    }

    private static void OnInterstitialAdOpened(object sender, EventArgs args) {
        Log("Interstitial Ad Opened from {0}", interstitialAdSource);
        AlertClient(AdMobAdEvent.InterstitialAdOpened, args);
    }

    private static void OnInterstitialAdClosed(object sender, EventArgs args) {
        Log("Interstitial Ad Closed from {0}.", interstitialAdSource);
        AlertClient(AdMobAdEvent.InterstitialAdClosed, args);

        if (autofetch)
            FetchInterstitial();
    }

    private static void OnInterstitialAdLeftApplication(object sender, EventArgs args) {
        Log("Interstitial Ad Left Application from {0}.", interstitialAdSource);
        AlertClient(AdMobAdEvent.InterstitialAdLeftApplication, args);
    }

    // ------------------------ Individual Platform Setup -----------------------------

    private static void SetCustomParametersForAppLovin() {
        GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.Initialize();
    }

    private static void SetCustomParametersForVungle() {
        List<string> placements = new List<string>();

        VungleSettings settings = currentPlatform.vungleSettings;
        // Only non-empty placement ids are added, so the array may be empty.
        if (!string.IsNullOrEmpty(settings.interstialAdReferenceID))
            placements.Add(settings.interstialAdReferenceID);
        if (!string.IsNullOrEmpty(settings.rewardedAdReferenceID))
            placements.Add(settings.rewardedAdReferenceID);

        string[] placementIDs = placements.ToArray();

        /**
          * Each placement referencing all your ad unit IDs used for an AdMob interstitial ad request must be added.
          * You can either get these values from your VunglePlayer instance or by obtaining them directly from your ad
          * unit IDs. They will be identical. Vungle will dynamically load any placement you have.
          */
        VungleInterstitialMediationExtras inter = new VungleInterstitialMediationExtras();
        inter.SetAllPlacements(placementIDs);
        extraInterstitialAdParameters.Add(inter);

        /**
         * If you need to do this for rewarded ad unit IDs, create the VungleRewardedVideoMediationExtras object instead.
         * The methods identically named SetAllPlacements(string[] placements) are available in both
         * VungleInterstitialMediationExtras and VungleRewardedVideoMediationExtras.
         */
        VungleRewardedVideoMediationExtras rewarded = new VungleRewardedVideoMediationExtras();
        rewarded.SetAllPlacements(placementIDs);
        extraRewardedAdParameters.Add(rewarded);
    }
}
