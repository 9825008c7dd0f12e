using System.Collections.Generic;
using System.Linq;
using DeltaDNA;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ABTestTests : EngineTest
{
    List<string> exceptions = new List<string>();

    public ABTestTests()
    {
        DDNA.Reset();
        Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
    }

    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    static string[] Names()
    {
        return DDNA.Instance.Collected.Select(e => e.name).ToArray();
    }

    static Dictionary<string, object> Last()
    {
        return DDNA.Instance.Collected.Last().parameters;
    }

    static void Level(string scene, bool start = true)
    {
        EngineHost.SetScenes("Level1var1", "Level2");
        SceneManager.LoadScene(scene);
        if (start) DDNA.Instance.StartSDK("key", "collect", "engage");
    }

    static void Campaign(string key, object value)
    {
        DDNA.Instance.Campaigns["logoScreenShowed"] = new Dictionary<string, object> { { key, value } };
    }

    [Theory]
    [InlineData(true, 5, true)]
    [InlineData(false, 3, true)]
    [InlineData(true, 3, false)]
    public void LoadBalanceSettings_CampaignOverridesInvulnerability(bool campaign, int expected, bool reachable)
    {
        if (campaign) Campaign("BALANCE_INVULNERABILITYDURATION", 5);
        DDNA.Instance.EngageUnreachable = !reachable;
        Level("Level1var1", false);
        Make<BalanceCentral>("BalanceCentral");
        var settings = new GameObject("Settings");
        settings.transform.SetParent(new GameObject("LoadBalanceSettingsParent").transform);
        Make<ABTest_LoadBalanceSettings>("LoadBalanceSettings");
        EngineHost.Frame();
        Assert.True(DDNA.Instance.HasStarted);
        Assert.Equal(!reachable, settings.activeSelf);
        SceneManager.LoadScene("Level2");
        Assert.True(BalanceCentral.instance != null);
        Assert.Equal(expected, BalanceCentral.instance.GetInvulnerabilityDuration());
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void BiggerLevel_FollowsCampaign(bool campaign, bool reachable)
    {
        if (campaign) Campaign("GEOMETRY_ISBIGGERLEVEL1", true);
        Level("Level1var1");
        DDNA.Instance.EngageUnreachable = !reachable;
        var bigger = Make<ABTest_BiggerLevel>("BiggerLevel");
        EngineHost.Frame();
        Assert.Equal(campaign && reachable, bigger.IsBiggerLevel1);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData("Level1var1", "missions_level1Started,missions_level1Finished")]
    [InlineData("Level2", "missions_level2Started")]
    public void Level1Measurements_RecordsByScene(string scene, string expected)
    {
        Level(scene);
        var measurements = Make<ABTest_Level1Measurements>("Measurements");
        EngineHost.Frame();
        measurements.Level1Finished();
        Assert.Equal(expected, string.Join(",", Names()));
    }

    [Fact]
    public void LevelTimer_RecordsStartAndCompletionTimeWithAds()
    {
        Level("Level1var1");
        var counter = Make<ABTest_AdCounter>("AdCounter");
        var timer = Make<ABTest_LevelTimer>("LevelTimer");
        EngineHost.Frame();
        Assert.Equal("Level1", Last()["missionName"]);
        counter.IncreaseAdCounter();
        counter.IncreaseAdCounter();
        EngineHost.RunFor(125.7f - 1 / 60f);
        timer.LevelFinished();
        Assert.Equal(new[] { "missionStarted", "missionCompleted" }, Names());
        Assert.Equal("2:5", Last()["missions_levelFinishedTimestamp"]);
        Assert.Equal(2, Last()["ads_numberOfAds"]);
    }

    [Fact]
    public void AdCounter_RecordsAdShownOnlyAfterSdkStart()
    {
        Level("Level1var1", false);
        var counter = Make<ABTest_AdCounter>("AdCounter");
        var measurements = Make<ABTest_Level1Measurements>("Measurements");
        EngineHost.Frame();
        counter.AdShownEvent("AdMob", "Level1var1", "Save me button");
        Assert.Empty(DDNA.Instance.Collected);
        DDNA.Instance.StartSDK("key", "collect", "engage");
        counter.IncreaseAdCounter();
        counter.AdShownEvent("AdMob", "Level1var1", "Save me button");
        Assert.Equal(1, counter.AdCount);
        Assert.Equal("ads_adShown", Names().Single());
        Assert.Equal("not available", Last()["ads_adProviderName"]);
    }
}
