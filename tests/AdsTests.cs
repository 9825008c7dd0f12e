using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class AdsTests : EngineTest
{
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static;

    class Recorder : AdMobEventClient
    {
        public List<AdMobAdEvent> seen = new List<AdMobAdEvent>();
        public void OnAdMobEvent(AdMobAdEvent e, EventArgs args) { seen.Add(e); }
    }

    // Runs the boot-time init again on a platform, with the shipped settings or the given Android ones (not kept).
    static void Init(RuntimePlatform platform, AdMobPerPlatformSettings android = null)
    {
        EngineHost.Platform = platform;
        AdMobSettings settings = null;
        if (android != null)
        {
            settings = ScriptableObject.CreateInstance<AdMobSettings>();
            settings.gameUsesInterstitials = true;
            settings.androidSettings = android;
        }
        var shared = typeof(AdMobSettings).GetField("instance", Hidden);
        shared.SetValue(null, settings);
        typeof(RewardBasedVideoAd).GetField("instance", Hidden).SetValue(null, null);
        foreach (string ad in new[] { "rewardBasedVideo", "interstitial" })
            typeof(AdMobAdNetwork).GetField(ad, Hidden).SetValue(null, null);
        typeof(AdMobAdNetwork).GetMethod("Initialize", Hidden).Invoke(null, null);
        shared.SetValue(null, null);
        AdMobAdNetwork.SetClient(null);
    }

    // Makes AdCentral's tracker the client again, as at the start of a session.
    static void Track()
    {
        var tracker = (AdMobEventClient)typeof(AdCentral).GetField("tracker", Hidden).GetValue(null);
        Fields.Set(tracker, "ad_this_session", 0);
        AdMobAdNetwork.SetClient(null);
        AdMobAdNetwork.SetClient(tracker);
    }

    static object[] Data(Dictionary<string, object> data)
    {
        return new[] { "rewarded", "placement_id", "ad_this_session", "network" }.Select(k => data[k]).ToArray();
    }

    static List<(string name, Dictionary<string, object> data)> Watch(params string[] placements)
    {
        Init(RuntimePlatform.Android);
        Track();
        EngineHost.RunFor(1f);
        foreach (string placement in placements)
        {
            AdCentral.ShowAd(placement);
            EngineHost.Frame();
        }
        return Analytics.Events.ToList();
    }

    [Fact]
    public void AdMobAdNetwork_FetchesShowsAndRefetchesBothAds()
    {
        Init(RuntimePlatform.Android);
        var client = new Recorder();
        AdMobAdNetwork.SetClient(client);
        EngineHost.RunFor(1f);
        Assert.Equal(AdInitStatus.Initialized, AdMobAdNetwork.initStatus);
        Assert.True(AdMobAdNetwork.IsRewardedVideoReady() && AdMobAdNetwork.IsInterstitialAdReady());
        Assert.Equal(AdMobMediationSource.AdMob, AdMobAdNetwork.RewardedVideoSource());

        Assert.True(AdMobAdNetwork.ShowRewardedVideo() && AdMobAdNetwork.ShowInterstitial());
        Assert.Equal(2, client.seen.Count);
        EngineHost.Frame();
        Assert.Equal(new[] {
            AdMobAdEvent.RewardedAdLoaded, AdMobAdEvent.InterstitialAdLoaded,
            AdMobAdEvent.RewardedAdOpening, AdMobAdEvent.RewardedAdStarted, AdMobAdEvent.RewardUser,
            AdMobAdEvent.RewardedAdClosed, AdMobAdEvent.InterstitialAdOpened, AdMobAdEvent.InterstitialAdClosed }, client.seen);
        Assert.Equal(AdMobMediationSource.RequestPending, AdMobAdNetwork.RewardedVideoSource());
        Assert.False(AdMobAdNetwork.ShowRewardedVideo() || AdMobAdNetwork.ShowInterstitial());

        EngineHost.RunFor(1f);
        Assert.True(AdMobAdNetwork.IsRewardedVideoReady() && AdMobAdNetwork.IsInterstitialAdReady());
    }

    [Fact]
    public void ShowAd_ShowsRewardedVideoAndTracksIt()
    {
        var events = Watch("Ad5Death");
        Assert.Equal(new[] { "ad_start", "ad_complete" }, events.Select(e => e.name));
        Assert.Equal(new object[] { true, "Ad5Death", 1, "AdMob" }, Data(events[0].data));
    }

    [Fact]
    public void TestAdDriver_ScreenFollowsAdEvents()
    {
        Init(RuntimePlatform.Android);
        var go = new GameObject("Screen");
        go.SetActive(false);
        var driver = go.AddComponent<AdMobTestAdDriver>();
        driver.rewardedAdButton = new GameObject("R").AddComponent<Button>();
        driver.rewardedButtonText = new GameObject("RT").AddComponent<Text>();
        driver.interstitialAdButton = new GameObject("I").AddComponent<Button>();
        driver.interstitialAdText = new GameObject("IT").AddComponent<Text>();
        driver.rewardedObject = new GameObject("Prize");
        driver.rewardedText = driver.rewardedObject.AddComponent<Text>();
        go.SetActive(true);

        EngineHost.Frame();
        Assert.Equal("Fetching rewarded ad", driver.rewardedButtonText.text);
        Assert.False(driver.rewardedObject.activeSelf);
        EngineHost.RunFor(1f);
        Assert.Equal("Watch rewarded ad from AdMob", driver.rewardedButtonText.text);
        Assert.Equal("Watch interstitial ad from AdMob", driver.interstitialAdText.text);
        Assert.True(driver.rewardedAdButton.interactable && driver.interstitialAdButton.interactable);

        driver.ShowRewardedAd();
        EngineHost.Frame();
        Assert.Equal("You've earned 10 coins!", driver.rewardedText.text);
        Assert.True(driver.rewardedObject.activeSelf);
        Assert.Equal("Ad was from AdMob. Fetching new rewarded ad", driver.rewardedButtonText.text);
        Assert.False(driver.rewardedAdButton.interactable);
    }

    [Fact]
    public void Initialize_StatusFollowsPlatformAndSettings()
    {
        Init(RuntimePlatform.LinuxPlayer);
        Assert.Equal(AdInitStatus.NoAdsOnThisPlatform, AdMobAdNetwork.initStatus);
        Init(RuntimePlatform.IPhonePlayer);
        Assert.Equal(AdInitStatus.Initialized, AdMobAdNetwork.initStatus);
        Init(RuntimePlatform.Android, new AdMobPerPlatformSettings { rewardedAdUnitId = "unit" });
        Assert.Equal(AdInitStatus.NoAppKeyProvided, AdMobAdNetwork.initStatus);
    }

    [Fact]
    public void WithoutAppIdNoAdIsFetchedOrShownAndShowAdGoesOn()
    {
        Init(RuntimePlatform.Android, new AdMobPerPlatformSettings { rewardedAdUnitId = "unit" });
        Track();
        AdMobAdNetwork.FetchRewardedVideo();
        AdCentral.ShowAd("Ad5Death");
        Assert.False(AdMobAdNetwork.ShowRewardedVideo());
        Assert.False((bool)Analytics.Events.Single(e => e.name == "ad_start").data["rewarded"]);
    }

    [Fact]
    public void LoadFailure_ReachesTrackerWithReasonAndIsFetchedAgain()
    {
        Init(RuntimePlatform.Android, new AdMobPerPlatformSettings { appId = "app", rewardedAdUnitId = "unit", vungleSettings = new VungleSettings() });
        Track();
        EngineHost.RunFor(1.2f);
        var failed = Analytics.Events.Where(e => e.name == "ad_failed_to_load").ToList();
        Assert.Equal(2, failed.Count);
        Assert.All(failed, e => Assert.Equal("No ad unit id", e.data["reason"]));
        Assert.True(AdMobAdNetwork.IsRewardedVideoReady());
    }

    [Fact]
    public void ShowAd_WithoutRewardedVideoShowsInterstitialAndReportsItsNetwork()
    {
        // The first ad's close leaves the rewarded video refetching, so the second falls back.
        var events = Watch("Ad5Death", "Ad5Death");
        Assert.Equal(new object[] { false, "Ad5Death", 2, "AdMob" }, Data(events[2].data));
        Assert.Equal("ad_complete", events[3].name);
    }
}
