/*
 * Runs the end-of-level results popup. Open shows the canvas and pulls scores from
 * UIPoitSystemController, and SetScores fills the labels and submits the final score to a
 * per-level leaderboard. Public Start...Animation methods then count the running total up on the
 * finalScore label. HighScoreAnim chains timed Invokes through the highscore, gold-bonus and
 * leaderboard stages, and StarsAnimation ends the sequence. All score counters share targetScore,
 * scoreNum and updatingScore through UpdateScore and IE_UpdateScore. CancelAnimation skips
 * straight to the final values, and OnDisable resets everything so the next opening starts from
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class ResultScreenController : MonoBehaviour, IPopup {

    /// <summary>
    /// Filled from Locator in Start, so Awake-time code cannot use it; a missing controller makes
    /// SetScores do nothing.
    /// </summary>
    private UIPoitSystemController UIPointSystem;
    [SerializeField]
    private GameObject parentCanvas;
    [SerializeField]
    private float timeBetweenScores = 2f;

    [SerializeField]
    private LeaderboardManager leaderboard;
    [SerializeField]
    private Text level;
    [SerializeField]
    private Text pointsCollected;
    [SerializeField]
    private Text FinishedLevelLabel;
    [SerializeField]
    private Text dificultyScore;
    [SerializeField]
    private Text timeBonusScore;
    [SerializeField]
    private Text levelBonusScore;
    [SerializeField]
    private Text cubesCollected;
    [SerializeField]
    private Text goldText;
    [SerializeField]
    private Text finalScore;
    [SerializeField]
    private Text finalScoreFly;
    [SerializeField]
    private Text OverAllScore;
    [SerializeField]
    private Text CubesScore;
    [SerializeField]
    private Animator resultScreenAnim;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Animator leaderboardAnim;
    [SerializeField]
    private Animator HighscoreAnim;
    [SerializeField]
    private Animator GlowAnim;
    [SerializeField]
    private Animator goldAnim;
    [SerializeField]
    private GameObject Congratulations;
    [SerializeField]
    private GameObject[] congratulationsText;
    [SerializeField]
    private GameObject GoldObject;
    [SerializeField]
    private GameObject finalScoreUI;
    [SerializeField]
    private Transform bonusesUI;
    [SerializeField]
    private Transform finalScoreLabelUI;
    [SerializeField]
    private GameObject[] stars;
    [SerializeField]
    private GameObject overAllScoreObj;
    [SerializeField]
    private GameObject totalCubesUI;

    [SerializeField]
    private Sprite[] starsSprites;

    [SerializeField]
    private bool doItOnce = true;

    [SerializeField]
    private float duration = 0.2f;

    [SerializeField]
    private bool isGoldBonus = true;
    [SerializeField]
    private bool Highscore;

    /// <summary>
    /// Running total last shown on finalScore; each bonus count starts from it and adds its own
    /// bonus on top.
    /// </summary>
    private int scoreNum;

    /// <summary>
    /// Shared by every counter: a new UpdateScore call changes it even while another count is
    /// running.
    /// </summary>
    private int targetScore;

    /// <summary>
    /// Set while IE_UpdateScore runs, so only one count coroutine exists at a time.
    /// </summary>
    private bool updatingScore;

    void Awake() {
        Locator.Add<ResultScreenController>(this, true);
    }
    void Start()
    {
        UIPointSystem = Locator.Get<UIPoitSystemController>();
    }

    void OnEnable() {
        BackButton.AddPopup(this);

        if (ABTest_LevelTimer.instance != null)
        {
            ABTest_LevelTimer.instance.LevelFinished();
        }

        if (ABTest_Level1Measurements.instance != null)
        {
            ABTest_Level1Measurements.instance.Level1Finished();
        }
    }

    /// <summary>
    /// Resetting on disable means the screen is already clean when it is enabled again;
    /// unregistering keeps BackButton from holding a hidden popup.
    /// </summary>
    void OnDisable() {
        ResetResultsScreen();
        BackButton.RemovePopup(this);
    }

    /// <summary>
    /// IPopup entry point: stops the count, hides the screen and returns to level select.
    /// </summary>
    public void RemovePopup(){
        CancelAnimation();
        CloseResultsScreen();
        SceneManagement.Load("LevelSelect");
    }

    public void Open()
    {
        // With no canvas assigned, opening quietly does nothing, including the login.
        if (!parentCanvas) return;

        parentCanvas.SetActive(true);
        SetUIScores();
        leaderboard.LogIn();
    }

    public void SetUIScores()
    {
        //Setting points on UI
        if (UIPointSystem)
        {
			UIPointSystem.GetScores();
        }
        // SetScores runs 0.1 s after GetScores through Invoke, which counts scaled time.
        Invoke("SetScores", 0.1f);
    }

    void SetScores()
    {
        // Score indices as used here: 0 points collected, 1 level bonus, 2 time bonus, 3
        // difficulty bonus, 4 final total.
        if (UIPointSystem)
        {
            pointsCollected.text = UIPointSystem.Scores[0].ToString();
            dificultyScore.text = UIPointSystem.Scores[3].ToString();
            timeBonusScore.text = UIPointSystem.Scores[2].ToString();
            levelBonusScore.text = UIPointSystem.Scores[1].ToString();
            // Starts at "0" because the counters and CheckFinalScore parse this label as a plain
            // integer.
            finalScore.text = "0";
            cubesCollected.text = UIPointSystem.cubesCollected.ToString();
            goldText.text = UIPointSystem.gold.ToString();
            level.text = "Level " + UIPointSystem.level + " Cleared!";
            FinishedLevelLabel.text = "Finish Level " + UIPointSystem.level;
            Highscore = UIPointSystem.highscoreFlag;

            OverAllScore.text = UIPointSystem.overAllScore.ToString();

            UpdateLeaderboard();
        }

    }

    private void UpdateLeaderboard()
    {
        if(leaderboard == null)
            return;

        // Only levels 1 to 6 have an ID here; any other level keeps whatever leaderboardID was set
        // before, and the score is still submitted to it.
        switch (UIPointSystem.level)
        {
            case 1:
                leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_1";
                break;
            case 2:
                leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_2";
                break;
            case 3:
                leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_3";
                break;
            case 4:
                leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_4";
                break;
            case 5:
                leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_5";
                break;
            case 6:
                leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_6";
                break;
        }

        leaderboard.LogIn();
        leaderboard.AddScore(UIPointSystem.Scores[4], leaderboard.leaderboardID);
    }

    public void StartCounters()
    {
        anim.SetTrigger("CollectingEnemyBlocks");
    }

    public void StartCollectingEnemyBlocksAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            // Counts finalScore from the current total to total plus the collected points over
            // `duration` seconds. For example, scoreNum 0 and Scores[0] 500 count from 0 to 500,
            // and the three methods below then stack their bonuses onto that result.
            UpdateScore(scoreNum + UIPointSystem.Scores[0], duration, null, scoreNum);
        }
    }

    public void StartLevelFinishBonusAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            UpdateScore(scoreNum + UIPointSystem.Scores[1], duration, null, scoreNum);
        }

    }

    public void StartTimeCompletionBonusAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            UpdateScore(scoreNum + UIPointSystem.Scores[2], duration, null, scoreNum);
        }

    }

    public void StartDifficultyBonusAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            UpdateScore(scoreNum + UIPointSystem.Scores[3], duration, null, scoreNum);
        }

    }

    public void StartFinalScoreAnimation()
    {
        GlowAnim.SetTrigger("glow");
        // Jumps the label to the final total instead of counting, then starts the closing
        // sequence.
        finalScore.text = UIPointSystem.Scores[4].ToString();
        finalScoreFly.text = UIPointSystem.Scores[4].ToString();
        HighScoreAnim();
    }

    private void StartHighScoreAnimation()
    {
        anim.SetTrigger("HighScore");
    }

    private void HighScoreAnim()
    {
        // Clearing the flag here ends the bonus stage: later bonus calls and CancelAnimation do
        // nothing until the screen is reset.
        doItOnce = false;
        // With timeBetweenScores 2 and gold enabled, the gold bonus appears after 2 s and the
        // leaderboard after 4 s; without gold, the leaderboard appears after 2 s. A highscore only
        // adds the highscore object in the meantime.
        if (Highscore)
        {
            HighscoreAnim.gameObject.SetActive(true);
            if (isGoldBonus)
            {
                Invoke("StartGoldBonusPoints", timeBetweenScores);
            }
            else
            {
                Invoke("StartLeaderboardAnimation", timeBetweenScores);
            }
        }

        else if (isGoldBonus)
        {
            Invoke("StartGoldBonusPoints", timeBetweenScores);
        }
        else
        {
            Invoke("StartLeaderboardAnimation", timeBetweenScores);
        }
    }

    void StartGoldBonusPoints()
    {
        HighscoreAnim.SetTrigger("reset");
        HighscoreAnim.gameObject.SetActive(false);
        GoldObject.SetActive(true);
        Invoke("StartLeaderboardAnimation", timeBetweenScores);
    }

    private void StartLeaderboardAnimation()
    {
        HighscoreAnim.gameObject.SetActive(false);
        // Fires on this GameObject's own Animator, which is not the serialized `anim` field.
        GetComponent<Animator>().SetTrigger("leaderboard");
        StarsAnimation();
    }
    public void SetOverAllScore()
    {
        overAllScoreObj.GetComponent<Animator>().enabled = true;
        // Counts the OverAllScore label (UItarget 2) from the old overall score to old plus the
        // final total over 1 s, and only then adds the total to the stored value.
        UpdateScore(UIPointSystem.overAllScore + UIPointSystem.Scores[4], 1f, () => ItsDone(), UIPointSystem.overAllScore, 2);
        UIPointSystem.overAllScore += UIPointSystem.Scores[4];
        

        var pointSystemManager = Locator.Get<PointSystemManager>();
        if (!pointSystemManager)
            return;
        
        // Persists the new overall score when a PointSystemManager is registered; otherwise only
        // the in-memory value changes.
        pointSystemManager.SetOverallScore(UIPointSystem.overAllScore);
    }

    public void SetLeaderboardValues()
    {
        if(leaderboard == null)
            return;

        leaderboard.ClearLeaderboard();
        leaderboard.LoadScores(GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime);
    }

    private void StarsAnimation()
    {
        // Keeps forcing the final total onto finalScore each frame until it parses equal to
        // Scores[4].
        StartCoroutine(CheckFinalScore(() => ItsDone()));

        // Difficulty 0 dims stars 1 and 2 and difficulty 1 dims star 2, each by swapping in sprite
        // 0 at alpha 125 of 255; any other difficulty leaves all stars as they are.
        switch (UIPointSystem.dificulty)
        {
            case 0:
                stars[1].GetComponent<Image>().sprite = starsSprites[0];
                stars[1].GetComponent<Image>().color = new Color32(255, 255, 255, 125);
                stars[2].GetComponent<Image>().sprite = starsSprites[0];
                stars[2].GetComponent<Image>().color = new Color32(255, 255, 255, 125);
                break;
            case 1:
                stars[2].GetComponent<Image>().sprite = starsSprites[0];
                stars[2].GetComponent<Image>().color = new Color32(255, 255, 255, 125);
                break;
            default:
                break;
        }
            
        StartCoroutine(StarsAppearance(() => ItsDone()));
    }

    public void ShowLeaderboard()
    {
        leaderboard.OnShowLeaderBoard();
    }

    private void ItsDone()
    {

    }

    IEnumerator CheckFinalScore(UnityAction onComplete)
    {
        // int.Parse throws if the label holds anything but an integer, which is why every writer
        // of finalScore writes a bare number.
        while (int.Parse(finalScore.text) != UIPointSystem.Scores[4])
        {
            finalScore.text = UIPointSystem.Scores[4].ToString();
            yield return null;
        }
        if (onComplete != null)
            onComplete.Invoke();
    }

    IEnumerator StarsAppearance(UnityAction onComplete)
    {
        // Reveals stars one by one, 0.5 s apart in scaled time.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
		
        if (onComplete != null)
            onComplete.Invoke();
    }

    /// <summary>
    /// End state used when the sequence is skipped: final totals shown and the leaderboard,
    /// highscore, gold and star animators moved to their closing or reset states.
    /// </summary>
    private void FinalPoints()
    {
        finalScore.text = UIPointSystem.Scores[4].ToString();
        finalScoreFly.text = UIPointSystem.Scores[4].ToString();
        resultScreenAnim.SetTrigger("leaderboard");
        leaderboardAnim.SetTrigger("open");
        HighscoreAnim.SetTrigger("reset");
        goldAnim.SetTrigger("reset");

        StarsAnimation();

    }

    public void CancelAnimation()
    {
        if (doItOnce)
        {
            doItOnce = false;
            // Stops any count and star coroutines on this component. Clearing updatingScore
            // afterwards matters because the stopped coroutine never reaches its own reset, and
            // without it every later UpdateScore would be ignored.
            StopAllCoroutines();
            updatingScore = false;
            anim.SetTrigger("CancelAnimation");
            FinalPoints();
        }
    }

    
    public void AddGoldCubes()
    {
        // Gold is 0 when there is no point system; the balance is read before crediting so the
        // counter can run from the old balance to the new one.
        int points = UIPointSystem ? UIPointSystem.gold : 0;
        
        var currentGold = BlockCurrency.Balance;
        
        BlockCurrency.Add(points);
        
        UpdateScore(currentGold + points, 1f, () => ItsDone(), currentGold, 1);
        
        totalCubesUI.GetComponent<Animator>().enabled = true;
    }

    private void UpdateScore(int target, float duration, UnityAction onComplete, int scoreNumber, int UItarget = 0)
    {
        targetScore = target;
        // When a count is already running, only the target changes. The running coroutine keeps
        // its original label, start value and duration and moves toward the new target.
        if (!updatingScore)
        {
            StartCoroutine(IE_UpdateScore(duration, onComplete, UItarget, scoreNumber));
        }
    }

    IEnumerator IE_UpdateScore(float duration, UnityAction onComplete, int UItarget, int scoreNumber)
    {
        updatingScore = true;
        float start = scoreNumber;
        float current = scoreNumber;
        float t = 0;

        while (scoreNumber != targetScore)
        {
            // t grows by deltaTime/duration. At 60 fps with duration 0.2 that is about 0.083 per
            // frame, so the count ends in about 12 frames; Mathf.Lerp clamps t at 1, so current
            // lands exactly on the target and the loop ends.
            t += Time.deltaTime / duration;

            current = Mathf.Lerp(start, targetScore, t);

            scoreNumber = (int)current;
            if (UItarget == 0)
            {
                // Only the final-score counter updates scoreNum, so gold and overall counts do not
                // shift the base of later bonus counts.
                scoreNum = scoreNumber;
                finalScore.text = scoreNumber.ToString();
            }
            else if (UItarget == 1)
            {
                CubesScore.text = "x " + scoreNumber.ToString();
            }
            else
            {
                OverAllScore.text = scoreNumber.ToString();
            }
            yield return null;
        }
        if (onComplete != null)
            onComplete.Invoke();

        updatingScore = false;

    }

    public void CloseResultsScreen()
    {
        gameObject.SetActive(false);
        parentCanvas.gameObject.SetActive(false);
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void GoHome()
    {
        var uiManager = Locator.Get<UIManager>();
        if(!uiManager || !uiManager.Loader) {
            SceneManagement.LoadAsync("Menu");
            return;
        }
        uiManager.Loader.LoadAsync("Menu");
    }

    public void Retry()
    {
        var uiManager = Locator.Get<UIManager>();
        if(!uiManager || !uiManager.Loader) {
            // Without a loader, the current scene is reloaded by build index and the canvas stays
            // as it is.
            SceneManagement.LoadAsync(SceneManagement.Active.buildIndex);
            return;
        }

        parentCanvas.SetActive(false);
        uiManager.Loader.LoadAsync(SceneManagement.Name);
    }

    public void NextLevel()
    {
        Time.timeScale = 1;
        UIManager uiManager = Locator.Get<UIManager>();
        LaunchController launchControl = Locator.Get<LaunchController>();
        // Example: with levelCount 6, finishing level 6 gives nextLevel 7, which fails the check
        // below, so the game is marked finished and level select loads.
        int nextLevel = SceneManagement.LevelIndex + 1;
        parentCanvas.SetActive(false);

        // The flag is read before this call might set it, so the run that finishes the last level
        // still stores LevelToZoom.
        if (PlayerPrefs.GetInt("GameFinished") != 1)
        {
            PlayerPrefs.SetInt("LevelToZoom", nextLevel);
            PlayerPrefs.SetInt("ComesFromMenu", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ComesFromMenu", 0);
        }

        if (nextLevel < launchControl.levelCount + 1)
        {
            uiManager.rateUsGameObject.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("GameFinished", 1);
            UIManager.LoadScene("LevelSelect");
        }
    }

    void ResetResultsScreen()
    {
        scoreNum = 0;
        // This local Animator is the component on this GameObject; `this.anim` below is the
        // serialized field it shadows.
        Animator anim = GetComponent<Animator>();
        // Triggers are only fired on animators that are initialized.
        if (anim && anim.isInitialized)
        {
            anim.SetTrigger("reset");
        }
        if (this.anim.isInitialized)
            this.anim.SetTrigger("reset");
        
        if (this.leaderboardAnim.isInitialized)
            leaderboardAnim.SetTrigger("reset");
        
        leaderboardAnim.gameObject.SetActive(false);
        HighscoreAnim.SetTrigger("reset");
        HighscoreAnim.gameObject.SetActive(false);

        goldAnim.SetTrigger("reset");
        overAllScoreObj.GetComponent<Animator>().enabled = false;
        finalScoreUI.SetActive(false);
        // Restores the layout positions that the result animations move.
        bonusesUI.localPosition = Vector3.zero;
        finalScoreLabelUI.localPosition =new Vector3(0, 14.47499f, 0);

        goldAnim.gameObject.SetActive(false);


        doItOnce = true;
        // Only the sprites of stars 1 and 2 are reset here; their colours are left as they are.
        stars[1].GetComponent<Image>().sprite = starsSprites[0];

        stars[2].GetComponent<Image>().sprite = starsSprites[0];

        GoldObject.SetActive(false);
        totalCubesUI.GetComponent<Animator>().enabled = false;
    }
}
