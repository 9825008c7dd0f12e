using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

public class ContinuePanelTests : EngineTest
{
    class DieProbe : MonoBehaviour { public int died; void Die() { died++; } }

    FPSPlayer player;
    SaveLifeScript panel;
    UIManager ui;
    GameObject shield;
    Camera cam;
    List<string> loaded = new List<string>();

    void Build(bool lateLaunchController = false)
    {
        EngineHost.Platform = RuntimePlatform.Android;
        EngineHost.SetScenes("Level2", "LevelSelect");
        EngineHost.Boot(typeof(AdCentral).Assembly);
        SceneManager.sceneLoaded += (s, m) => loaded.Add(s.name);
        if (!lateLaunchController) new GameObject("LC").AddComponent<LaunchController>();
        new GameObject("AB").AddComponent<ABTest_AdCounter>();
        shield = new GameObject("Shield");
        shield.SetActive(false);
        var u = new GameObject("UI");
        u.SetActive(false);
        ui = u.AddComponent<UIManager>();
        Fields.Set(ui, "invulnerabilityPanel", shield);
        u.SetActive(true);
        var p = new GameObject("Panel");
        p.SetActive(false);
        panel = p.AddComponent<SaveLifeScript>();
        var go = new GameObject("Player");
        go.SetActive(false);
        go.AddComponent<DieProbe>();
        player = go.AddComponent<FPSPlayer>();
        cam = new GameObject("Cam").AddComponent<Camera>();
        Fields.Set(player, "playerCamera", cam);
        Fields.Set(player, "saveLifePanel", p);
        go.transform.position = new Vector3(1, 2, 3);
        go.SetActive(true);
        EngineHost.Frames(60);
        player.ApplyDamage(60);
        player.ApplyDamage(60);
        Assert.True(p.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(cam.enabled);
    }

    [Theory, InlineData(3, false), InlineData(5, true)]
    public void ContinueHealsShieldsShowsDeathAdAndResumes(int shieldSeconds, bool lateLaunchController)
    {
        if (shieldSeconds == 5)
            new GameObject("BC").AddComponent<BalanceCentral>().UseNewSettings("{\"BALANCE_INVULNERABILITYDURATION\":5}");
        Build(lateLaunchController);
        EngineHost.RunFor(0.5f);
        if (lateLaunchController) new GameObject("LC").AddComponent<LaunchController>();
        panel.SaveLife();
        Assert.Equal(0f, player.hitPoints);
        EngineHost.RunFor(0.6f);
        player.transform.position = Vector3.zero;
        panel.FallingDown();
        panel.SaveLife();
        Assert.Equal(100f, player.hitPoints);
        Assert.Equal(new Vector3(1, 2, 3), player.transform.position);
        Assert.True(cam.enabled);
        Assert.Equal(1, ui.AdsCount);
        Assert.Equal(1, ABTest_AdCounter.instance.AdCount);
        Assert.Contains(Analytics.Events, e => e.name == "ad_start" && (string)e.data["placement_id"] == "Ad5Death" && (bool)e.data["rewarded"]);
        Assert.Single(Analytics.Events, e => e.name == "DeathVideos");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(shield.activeSelf);
        player.ApplyDamage(50);
        EngineHost.RunFor(shieldSeconds - 0.1f);
        player.ApplyDamage(50);
        Assert.Equal(100f, player.hitPoints);
        EngineHost.RunFor(0.2f);
        Assert.False(shield.activeSelf);
        player.ApplyDamage(50);
        Assert.Equal(50f, player.hitPoints);
    }

    [Theory, InlineData(0, "LevelSelect"), InlineData(1, "Level2")]
    public void DontContinueDiesThenLeavesOrReplaysWithPowerUp(int held, string scene)
    {
        PlayerPrefs.SetInt("PowerUps", held);
        Build();
        var probe = player.GetComponent<DieProbe>();
        panel.DontSave();
        Assert.Equal(0, probe.died);
        EngineHost.RunFor(1.1f);
        panel.DontSave();
        Assert.Equal(1, probe.died);
        Assert.Equal(new[] { scene }, loaded);
        Assert.Equal(0, PlayerPrefs.GetInt("PowerUps"));
        Assert.Equal(1f, Time.timeScale);
    }
}
