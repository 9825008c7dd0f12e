using UnityEngine;

/// <summary>
/// Works out the result screen's scores from the level's tallies.
/// </summary>
public class UIPoitSystemController : MonoBehaviour
{
    // 0 points collected, 1 level bonus, 2 time bonus, 3 difficulty bonus, 4 their sum.
    public int[] Scores = new int[5];
    public int cubesCollected;
    public int gold;
    public int level;
    public int dificulty;
    public bool highscoreFlag;
    public int overAllScore;

    [SerializeField] private int levelFinishBonus = 1000;
    [SerializeField] private float parTime = 300f;
    [SerializeField] private int timeBonusPerSecond = 10;
    [SerializeField] private int[] difficultyBonus = { 0, 500, 1000 };

    private float levelStartTime;

    private void Awake()
    {
        Locator.Add<UIPoitSystemController>(this, true);
        levelStartTime = Time.time;
    }

    public void GetScores()
    {
        PointSystemManager tally = Locator.Get<PointSystemManager>();
        level = SceneManagement.LevelIndex;
        // Medium, the difficulty manager's default, when there is no manager.
        dificulty = DynamicDifficultyManager.Instance ? DynamicDifficultyManager.Instance.Difficulty : 1;

        Scores[0] = tally.points;
        Scores[1] = levelFinishBonus;
        // Each whole second left under the par time is worth timeBonusPerSecond.
        Scores[2] = Mathf.Max(0, Mathf.FloorToInt(parTime - (Time.time - levelStartTime))) * timeBonusPerSecond;
        Scores[3] = difficultyBonus[dificulty];
        Scores[4] = Scores[0] + Scores[1] + Scores[2] + Scores[3];
        cubesCollected = tally.cubes;
        gold = tally.gold;

        string bestKey = "HighScoreLevel" + level;
        highscoreFlag = Scores[4] > PlayerPrefs.GetInt(bestKey);
        if (highscoreFlag)
        {
            PlayerPrefs.SetInt(bestKey, Scores[4]);
        }

        overAllScore = PlayerPrefs.GetInt(PointSystemManager.OverallScoreKey);
    }
}
