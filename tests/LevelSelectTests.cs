/*
 * Builds the level-select screen out of reflection-filled components and checks how saved prefs,
 * cube currency and Play Games scores are shown, how the levels cycle, and how a level starts.
 * Fill gives every empty private [SerializeField] field of a UnityEngine.Object type a new value,
 * and New recurses into component types, so the manager can run without a real scene. Build loads
 * the LevelSelect scene, fills UIManager and the manager, names four levels, then runs one frame;
 * the tests therefore write prefs and scores before calling Build.
 */
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : EngineTest
{
    NewLevelSelectManager m;
    LevelInfoManager info;
    /// <summary>
    /// Play Games state is reset for each test, alongside the engine world reset in the base class.
    /// </summary>
    public LevelSelectTests() => PlayGamesPlatform.Reset();

    // Fills c's empty scene fields: arrays of 6, GameObjects inactive with Image, Animator, 2 children.
    internal static object Fill(object c)
    {
        // Only non-public instance fields are visited; fields that are already set are left as
        // they are.
        foreach (var f in c.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
        {
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!f.IsDefined(typeof(SerializeField)) || f.GetValue(c) != null || !typeof(Object).IsAssignableFrom(t)) continue;
            // Scalar fields also get a one-element array so both cases share the filling loop;
            // array fields get 6 elements.
            var a = System.Array.CreateInstance(t, f.FieldType.IsArray ? 6 : 1);
            for (int i = 0; i < a.Length; i++) a.SetValue(New(t), i);
            f.SetValue(c, f.FieldType.IsArray ? a : a.GetValue(0));
        }
        return c;
    }

    static object New(System.Type t)
    {
        // Sprite is not a component, so it is created directly instead of being added to an
        // object.
        if (t == typeof(Sprite)) return new Sprite();
        var go = new GameObject(t.Name);
        if (t == typeof(Transform)) return go.transform;
        if (t != typeof(GameObject)) return Fill(go.AddComponent(t));
        // Plain GameObject fields get an inactive object with an Image, an Animator and two
        // children.
        go.SetActive(false);
        go.AddComponent<Image>();
        go.AddComponent<Animator>();
        for (int i = 0; i < 2; i++) new GameObject().transform.SetParent(go.transform);
        return go;
    }

    void Build()
    {
        ResultScreenTests.Scenes("LevelSelect");
        Fill(new GameObject("UI").AddComponent<UIManager>());
        m = new GameObject("LS").AddComponent<NewLevelSelectManager>();
        // The masks hold the values 0 to 4; with three levels unlocked, the light's culling mask
        // is expected to be 3.
        Fields.Set(m, "layerMasks", Enumerable.Range(0, 5).Select(i => (LayerMask)i).ToArray());
        Fields.Set(m, "timeToStartNewAnimation", 0.5f);
        Fill(m);
        // This instance was created when Fill(m) ran on the line above.
        info = F<LevelInfoManager>("levelInfoManager");
        Fields.Set(info, "levelNames", new[] { "A", "B", "C", "D" });
        EngineHost.Frame();
    }

    T F<T>(string name) => Fields.Get<T>(m, name);
    string Info => Fields.Get<Text>(info, "levelName").text;

    [Fact]
    public void SavedProgressIsShownAndHardLevelTwoStarts()
    {
        // Unlocks levels 1 to 3, gives level 2 two stars, adds 7 cubes and posts 1200 for level 1,
        // all before Build reads them.
        for (int i = 1; i <= 3; i++) PlayerPrefs.SetInt("levelUnlocked" + i, 1);
        PlayerPrefs.SetInt("levelStars2", 2);
        BlockCurrency.Add(7);
        var g = PlayGamesPlatform.Instance;
        g.Authenticate();
        g.ReportScore(1200, "LEADERBOARD_ID_LEVEL_1");
        Build();
        Assert.Equal(new[] { true, true, true, false }, F<LevelSelected[]>("levelsInScene").Take(4).Select(l => l.GetState()));
        Assert.Equal(3, F<Light>("sceneLight").cullingMask);
        Assert.True(F<GameObject[]>("unlockedAnimations")[2].activeSelf);
        // Two stars are fully opaque; the third is dimmed to alpha 125.
        Assert.Equal(new byte[] { 255, 255, 125 }, F<Image[]>("starsLevel2").Take(3).Select(s => ((Color32)s.color).a));
        Assert.Equal("7", F<Text>("earnedCubes").text);
        // Scores come first, then ranks: level 1 shows 1200 and rank 1, level 2 shows 0 and "-".
        Assert.Equal(new[] { "1200", "0", "1", "-" }, new[] { "UIScores", "UIRanks" }.SelectMany(n => F<Text[]>(n).Take(2)).Select(x => x.text));
        Assert.Same(F<Sprite>("goldenTrophy"), F<Image[]>("rankTrophyImgs")[0].sprite);

        m.SetLevel(2);
        m.SelectHardMode();
        // Hard mode sets difficulty 2 at once; the scene change to Level2 happens between 0.95 s
        // and 1.05 s later.
        m.StartLevel();
        Assert.Equal(2, DynamicDifficultyManager.Instance.Difficulty);
        EngineHost.RunFor(0.95f);
        Assert.Equal("LevelSelect", SceneManagement.Name);
        EngineHost.RunFor(0.1f);
        Assert.Equal("Level2", SceneManagement.Name);
    }

    [Fact]
    public void NothingSavedLocksAllAndTheLevelsCycle()
    {
        Build();
        // With nothing saved, every level is locked, the cube count is 0, and the first unlock
        // animation is active.
        Assert.DoesNotContain(F<LevelSelected[]>("levelsInScene"), l => l.GetState());
        Assert.Equal("0", F<Text>("earnedCubes").text);
        Assert.True(F<GameObject[]>("unlockedAnimations")[0].activeSelf);

        var cam = F<Animator>("cameraAnimator");
        // Next from the start selects level 1 "A", and Previous then wraps to level 4 "D"; each
        // waits 0.6 s, past the 0.5 s animation delay.
        m.NextLevel();
        EngineHost.RunFor(0.6f);
        Assert.Equal((1, "A"), (cam.GetInteger("selectedLevel"), Info));
        m.PreviousLevel();
        EngineHost.RunFor(0.6f);
        Assert.Equal((4, "D"), (cam.GetInteger("selectedLevel"), Info));

        // Selecting locked level 2 shows its locked info and disables every platform collider
        // until the canvas is closed.
        m.SetLevel(2);
        Assert.Equal("B", Info);
        Assert.True(Fields.Get<GameObject>(info, "lockedInfo").activeSelf);
        Assert.DoesNotContain(F<BoxCollider[]>("platformsCollider"), c => c.enabled);
        m.CloseInfoCanvas();
        Assert.All(F<BoxCollider[]>("platformsCollider"), c => Assert.True(c.enabled));
    }
}
