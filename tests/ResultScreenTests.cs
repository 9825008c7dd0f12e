/*
 * Checks the end-of-level result screen: the bonus count-up, leaderboard and high-score saving,
 * the stars, the overall score and cube transfer, and the buttons that leave the screen. Scenes
 * registers eight scene names, loads one and adds a difficulty manager; the level-select tests
 * reuse it. Build adds a point system holding 300 points, 2 cubes and 15 gold, optionally a
 * launcher and a UI manager with an inactive rate-us object, then a filled result screen
 * controller, and runs one frame.
 */
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultScreenTests : EngineTest
{
    ResultScreenController rs;
    UIPoitSystemController ps;
    GameObject rateUs;
    public ResultScreenTests() => PlayGamesPlatform.Reset();

    internal static void Scenes(string scene)
    {
        EngineHost.SetScenes("Menu LevelSelect Level1 Level2 Level3 Level4 Level5 Level6".Split());
        SceneManagement.Load(scene);
        new GameObject("DDM").AddComponent<DynamicDifficultyManager>();
    }

    void Build(string scene, bool ui = true)
    {
        Scenes(scene);
        new GameObject("BB").AddComponent<BackButton>();
        var p = new GameObject("PS").AddComponent<PointSystemManager>();
        (p.points, p.cubes, p.gold) = (300, 2, 15);
        ps = new GameObject("UP").AddComponent<UIPoitSystemController>();
        if (ui)
        {
            new GameObject("LC").AddComponent<LaunchController>();
            rateUs = new GameObject("Rate");
            rateUs.SetActive(false);
            new GameObject("UI").AddComponent<UIManager>().rateUsGameObject = rateUs;
        }
        var go = new GameObject("RS");
        go.AddComponent<Animator>();
        rs = go.AddComponent<ResultScreenController>();
        LevelSelectTests.Fill(rs);
        EngineHost.Frame();
    }

    string Txt(string name) => Fields.Get<Text>(rs, name).text;

    [Fact]
    public void OpenCountsTheBonusesUpAndAddsToTheTotals()
    {
        Build("Level2");
        // The overall score of 1000 and the balance of 10 cubes are set before Open; adding the 15
        // gold later makes the balance 25.
        PlayerPrefs.SetInt("OverallScore", 1000);
        BlockCurrency.Add(10);
        rs.Open();
        EngineHost.RunFor(0.2f);
        // Scores holds the four score parts at indices 0 to 3 and their total at index 4.
        var s = ps.Scores;
        Assert.Equal("Level 2 Cleared!", Txt("level"));
        Assert.Equal(new[] { "300", s[1] + "", s[2] + "", s[3] + "", "2", "15" },
            new[] { "pointsCollected", "levelBonusScore", "timeBonusScore", "dificultyScore", "cubesCollected", "goldText" }.Select(Txt));
        Assert.Equal(s[0] + s[1] + s[2] + s[3], s[4]);
        // With no earlier high score, the total is posted to the level 2 leaderboard and saved as
        // the new high score.
        Assert.Equal(s[4], PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID_LEVEL_2", LeaderboardTimeSpan.AllTime)[0].value);
        Assert.True(Fields.Get<bool>(rs, "Highscore"));
        Assert.Equal(s[4], PlayerPrefs.GetInt("HighScoreLevel2"));

        var events = new[] { "StartCollectingEnemyBlocksAnimation", "StartLevelFinishBonusAnimation", "StartTimeCompletionBonusAnimation", "StartDifficultyBonusAnimation" };
        // Each animation event adds one part, so after 0.5 s finalScore shows the running sum of
        // the parts so far.
        for (int i = 0, sum = 0; i < 4; i++)
        {
            rs.SendMessage(events[i]);
            EngineHost.RunFor(0.5f);
            Assert.Equal((sum += s[i]) + "", Txt("finalScore"));
        }
        rs.StartFinalScoreAnimation();
        Assert.Equal(s[4] + "", Txt("finalScoreFly"));
        EngineHost.RunFor(6f);
        var stars = Fields.Get<GameObject[]>(rs, "stars");
        Assert.Equal(new byte[] { 255, 255, 125 }, stars.Take(3).Select(x => ((Color32)x.GetComponent<Image>().color).a));

        // The overall score is saved at once; its text catches up within 1.2 s.
        rs.SetOverAllScore();
        Assert.Equal(1000 + s[4], PlayerPrefs.GetInt("OverallScore"));
        EngineHost.RunFor(1.2f);
        Assert.Equal(1000 + s[4] + "", Txt("OverAllScore"));
        rs.AddGoldCubes();
        EngineHost.RunFor(1.2f);
        Assert.Equal((25, "x 25"), (BlockCurrency.Balance, Txt("CubesScore")));
    }

    [Fact]
    public void CancelShowsTheFinalScoreAndEscapeLeaves()
    {
        Build("Level2");
        // A stored high score of 99999 is higher than this run's total, so it is kept and
        // Highscore stays false.
        PlayerPrefs.SetInt("HighScoreLevel2", 99999);
        rs.Open();
        EngineHost.RunFor(0.2f);
        Assert.False(Fields.Get<bool>(rs, "Highscore"));
        Assert.Equal(99999, PlayerPrefs.GetInt("HighScoreLevel2"));
        // Cancelling jumps finalScore straight to the total, and Escape then returns to
        // LevelSelect.
        rs.CancelAnimation();
        Assert.Equal(ps.Scores[4] + "", Txt("finalScore"));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("LevelSelect", SceneManagement.Name);
    }

    [Fact]
    public void NextLevelAndRetryLeaveTheScreen()
    {
        Build("Level2");
        // From Level2, NextLevel shows rate-us and stores 3 as the level to zoom to.
        rs.NextLevel();
        Assert.True(rateUs.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelToZoom"));
        // Level6 is the last registered level, so NextLevel sets GameFinished and returns to
        // LevelSelect.
        Build("Level6");
        rs.NextLevel();
        Assert.Equal((1, "LevelSelect"), (PlayerPrefs.GetInt("GameFinished"), SceneManagement.Name));
        // Without the UI objects, Retry reloads Level3, and within two frames the old controller
        // is destroyed, which rs == null detects through Unity's destroyed-object equality.
        Build("Level3", false);
        rs.Retry();
        EngineHost.Frames(2);
        Assert.True(rs == null);
        Assert.Equal("Level3", SceneManagement.Name);
    }
}
