/*
 * Drives a Unity level-select scene: at start it reads saved PlayerPrefs to unlock level
 * platforms, choose the scene light's culling mask, activate one unlock animation, dim or light
 * the star icons and show the cube count, then makes Medium the default difficulty. A level is
 * chosen through SetLevel or by cycling with NextLevel and PreviousLevel, which zero the camera
 * animator's selectedLevel and, after a delay, set it to the new level and refresh the info panel.
 * The shared 1-based level field ties these together and later names the scene that StartLevel
 * loads after passing the chosen difficulty on. CloseInfoCanvas undoes what SetLevel changed on
 * the panel and colliders.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewLevelSelectManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; a later instance leaves it unchanged.
    /// </summary>
    public static NewLevelSelectManager instance;

    /// <summary>
    /// Platform colliders; they are all switched off while the info panel is open and back on when
    /// it closes.
    /// </summary>
    [SerializeField] private BoxCollider[] platformsCollider;
    [SerializeField] private LevelInfoManager levelInfoManager;

    [SerializeField]
    [Header("Camera animations")]
    private Animator cameraAnimator;
    [SerializeField] private Animator missionInfoAnimator;
    /// <summary>
    /// Seconds StartNewAnimation waits between zeroing the camera's selectedLevel and setting it to
    /// the newly cycled level.
    /// </summary>
    [SerializeField] private float timeToStartNewAnimation;

    [SerializeField]
    [Header("Locked/Unlocked levels")]
    private Light sceneLight;
    /// <summary>
    /// Indexed by the count of unlocked levels, so it needs one more entry than the number of
    /// levels checked: with four levels checked, indexes 0 to 4.
    /// </summary>
    [SerializeField] private LayerMask[] layerMasks;
    /// <summary>
    /// Indexed by level minus one, so level 1 maps to element 0.
    /// </summary>
    [SerializeField] private LevelSelected[] levelsInScene;
    /// <summary>
    /// Indexed like levelsInScene, by level minus one.
    /// </summary>
    [SerializeField] private GameObject[] unlockedAnimations;

    [SerializeField]
    [Header("Leaderboard")]
    private LeaderboardUserDataManager leaderboardData;
    /// <summary>
    /// UIScores, UIRanks, rankTrophyImgs and standardMedal are parallel arrays: GetLeaderboardData
    /// treats element i of each as one row, and UIScores sets the row count.
    /// </summary>
    [SerializeField] private Text[] UIScores;
    [SerializeField] private Text[] UIRanks;
    [SerializeField] private Image[] rankTrophyImgs;
    [SerializeField] private GameObject[] standardMedal;
    [SerializeField] private Sprite goldenTrophy;
    [SerializeField] private Sprite silverTrophy;
    [SerializeField] private Sprite bronzeTrophy;
    [SerializeField] private Sprite normalMedal;

    [SerializeField]
    [Header("Stars")]
    private Sprite[] starsSprites;
    [SerializeField] private Image[] starsLevel1;
    [SerializeField] private Image[] starsLevel2;
    [SerializeField] private Image[] starsLevel3;
    [SerializeField] private Image[] starsLevel4;
    [SerializeField] private Image[] starsLevel5;
    [SerializeField] private Image[] starsLevel6;

    [SerializeField]
    [Header("Difficulty selection")]
    private GameObject[] difficultyButtons;
    [SerializeField] private Color difficultyBtnSelectedColor;
    [SerializeField] private Color difficultyOutlineSelectedColor;

    [SerializeField]
    [Header("Golden cubes")]
    private Text earnedCubes;

    [SerializeField] private GameObject levelInfoPanel;

    /// <summary>
    /// The current 1-based level; it stays 0 until SetLevel or a cycling call changes it.
    /// </summary>
    int level;
    /// <summary>
    /// True while the info panel is shown, so repeated SetLevel calls update the panel without
    /// replaying its show animation.
    /// </summary>
    bool alreadyPlayShowInfo;
    /// <summary>
    /// Alpha 125 of 255 marks a star that has not been collected; noTransparent is fully opaque.
    /// </summary>
    Color32 semiTransparent = new Color32(255, 255, 255, 125);
    Color32 noTransparent = new Color32(255, 255, 255, 255);
    string levelUnlockKey = string.Empty;
    bool coroutineRunning;

    Color difficultyBtnNormalColor;
    Color difficultyOutlineNormalColor;

    /// <summary>
    /// 0 is Easy, 1 Medium, 2 Hard, matching the difficultyButtons indexes.
    /// </summary>
    int selectedDifficulty;

    DynamicDifficultyManager dynamicDifficultyManager;
    UIManager uiManager;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Order matters: prefs are created before they are read, and InitializeBtnColors must
        // capture the normal colour before any selection tints a button. The two Locator lookups
        // come last, so StartLevel only works after Start has run.
        CreatePrefsForUnlockedLevels();
        SetLevelsUnlocked();
        SetStars();
        InitializeBtnColors();
        ShowCubes();

        dynamicDifficultyManager = Locator.Get<DynamicDifficultyManager>();
        uiManager = Locator.Get<UIManager>();
    }

    public void NextLevel()
    {
        // Zeroing selectedLevel first lets the camera leave the current level before
        // StartNewAnimation sets the new one after its delay.
        cameraAnimator.SetInteger("selectedLevel", 0);

        // Wraps across four levels: 4 becomes 1, 2 becomes 3, and the initial 0 becomes 1.
        level = level < 4 ? level + 1 : 1;

        StartCoroutine("StartNewAnimation");
    }

    public void PreviousLevel()
    {
        cameraAnimator.SetInteger("selectedLevel", 0);

        // Wraps the other way: 1 becomes 4, 3 becomes 2, and the initial 0 also becomes 4.
        level = level > 1 ? level - 1 : 4;

        StartCoroutine("StartNewAnimation");
    }

    public void CloseInfoCanvas()
    {
        missionInfoAnimator.SetTrigger("hideInfo");
        cameraAnimator.SetInteger("selectedLevel", 0);

        // Restores the platform colliders SetLevel turned off, and clearing the flag lets the next
        // SetLevel replay the show animation.
        ShowCollider();

        alreadyPlayShowInfo = false;

        // Every return to level browsing resets the difficulty to Medium.
        SelectMediumMode();
    }

    /// <summary>
    /// Updates the camera and info panel for a 1-based level at once, without the delay that the
    /// cycling calls use. Only the first call after the panel closes plays showInfo and disables
    /// the platform colliders; later calls just swap the content.
    /// </summary>
    public void SetLevel(int level)
    {
        this.level = level;

        cameraAnimator.SetInteger("selectedLevel", this.level);

        // The unlocked state from the level's scene object is what lets the info panel show the
        // level as playable or locked.
        bool state = levelsInScene[level - 1].GetState();

        levelInfoManager.SetInfo(level, state);

        if (!alreadyPlayShowInfo)
        {
            alreadyPlayShowInfo = true;

            PlayShowInfo();
            HideCollider();
        }
    }

    public void StartLevel()
    {
        // The difficulty goes to DynamicDifficultyManager before the load starts;
        // WaitAndStartLevel reads level only after its one-second wait.
        missionInfoAnimator.SetTrigger("finishInfo");
        dynamicDifficultyManager.DifficultySelected(selectedDifficulty);
        StartCoroutine("WaitAndStartLevel");
    }

    /// <summary>
    /// Copies each row's score and rank text from leaderboardData; that data needs at least as many
    /// entries as UIScores. Ranks are compared as strings, so only exactly "1", "2" or "3" swap the
    /// standard medal for a trophy, and any other rank leaves that row's medal and trophy image as
    /// they are.
    /// </summary>
    public void GetLeaderboardData()
    {
        Debug.Log("Getting leaderboard data to the UI");

        for (int i = 0; i < UIScores.Length; i++)
        {
            UIScores[i].text = leaderboardData.scores[i];
            UIRanks[i].text = leaderboardData.ranks[i];
            if (UIRanks[i].text.Equals("1"))
            {
                SetFirstPlace(i);
            }
            else if (UIRanks[i].text.Equals("2"))
            {
                SetSecondPlace(i);
            }
            else if (UIRanks[i].text.Equals("3"))
            {
                SetThirdPlace(i);
            }
        }
    }

    public void BackToMenu()
    {
		// Loads the scene named "Menu" through the project's SceneManagement helper.
		SceneManagement.Load("Menu");
    }

    private void PlayShowInfo()
    {
        missionInfoAnimator.SetTrigger("showInfo");
    }

    private void HideCollider()
    {
        for (int i = 0; i < platformsCollider.Length; i++)
        {
            platformsCollider[i].enabled = false;
        }
    }

    private void ShowCollider()
    {
        for (int i = 0; i < platformsCollider.Length; i++)
        {
            platformsCollider[i].enabled = true;
        }
    }

    /// <summary>
    /// Checks levels 1 to 4 under keys "levelUnlocked1" to "levelUnlocked4"; a missing key reads as
    /// 0, so that level stays locked. For example, with levels 1 and 3 stored as 1: levelCounter
    /// ends at 2 and lastLevel at 3, the light uses layerMasks[2], and unlockedAnimations[2] is
    /// activated.
    /// </summary>
    private void SetLevelsUnlocked()
    {
        int levelCounter = 0;
        int lastLevel = 0;

        for (int i = 1; i < 5; i++)
        {
            levelUnlockKey = string.Format("levelUnlocked{0}", i);

            if (PlayerPrefs.GetInt(levelUnlockKey) == 1)
            {
                levelCounter++;
                lastLevel = i;
                levelsInScene[i - 1].UnlockLevel();
            }

            // This is assigned on every pass, but only the value from the last pass, based on the
            // final count, remains.
            sceneLight.cullingMask = layerMasks[levelCounter];
        }

        // With nothing unlocked, the first animation plays. When lastLevel is 1, no branch matches
        // and no unlock animation is activated.
        if (lastLevel == 0)
        {
            unlockedAnimations[0].SetActive(true);
        }
        else if (lastLevel > 1 && lastLevel < 6)
        {
            unlockedAnimations[lastLevel - 1].SetActive(true);
        }
        else if (lastLevel == 6 && PlayerPrefs.GetInt("GameFinished") == 0)
        {
            unlockedAnimations[lastLevel - 1].SetActive(true);
        }
    }

    /// <summary>
    /// Only writes a key that is absent, so existing progress is never overwritten; each new key
    /// starts at 0.
    /// </summary>
    private void CreatePrefsForUnlockedLevels()
    {
        if (!PlayerPrefs.HasKey("UnlockedLevel2"))
            PlayerPrefs.SetInt("UnlockedLevel2", 0);

        if (!PlayerPrefs.HasKey("UnlockedLevel3"))
            PlayerPrefs.SetInt("UnlockedLevel3", 0);

        if (!PlayerPrefs.HasKey("UnlockedLevel4"))
            PlayerPrefs.SetInt("UnlockedLevel4", 0);

        if (!PlayerPrefs.HasKey("UnlockedLevel5"))
            PlayerPrefs.SetInt("UnlockedLevel5", 0);

        if (!PlayerPrefs.HasKey("UnlockedLevel6"))
            PlayerPrefs.SetInt("UnlockedLevel6", 0);

        if (!PlayerPrefs.HasKey("GameFinished"))
            PlayerPrefs.SetInt("GameFinished", 0);
    }

    /// <summary>
    /// Runs in two passes: every star is first dimmed, then the first N stars of each level are
    /// made opaque, where N is the stored levelStars value. A stored value outside 1 to 3,
    /// including a missing key read as 0, leaves all of that level's stars dim. For example,
    /// levelStars3 = 2 makes starsLevel3[0] and [1] opaque, while [2] stays at alpha 125.
    /// </summary>
    private void SetStars()
    {
        // Assign transparency to all
        for (int i = 0; i < starsLevel1.Length; i++)
        {
            starsLevel1[i].sprite = starsSprites[1];
            starsLevel1[i].color = semiTransparent;
            starsLevel2[i].sprite = starsSprites[1];
            starsLevel2[i].color = semiTransparent;
            starsLevel3[i].sprite = starsSprites[1];
            starsLevel3[i].color = semiTransparent;
            starsLevel4[i].sprite = starsSprites[1];
            starsLevel4[i].color = semiTransparent;
            starsLevel5[i].sprite = starsSprites[1];
            starsLevel5[i].color = semiTransparent;
            starsLevel6[i].sprite = starsSprites[1];
            starsLevel6[i].color = semiTransparent;
        }

        // Assign the collected ones without transparency
        for (int i = 1; i <= 6; i++)
        {
            // The keys run from "levelStars1" to "levelStars6", one for each starsLevel array.
            string levelStarsKey = string.Format("levelStars{0}", i);

            int totalStarsInLevel = PlayerPrefs.GetInt(levelStarsKey);

            switch (i)
            {
                case 1:
                    switch (totalStarsInLevel)
                    {
                        case 1:
                            starsLevel1[0].sprite = starsSprites[1];
                            starsLevel1[0].color = noTransparent;
                            break;

                        case 2:
                            starsLevel1[0].sprite = starsSprites[1];
                            starsLevel1[1].sprite = starsSprites[1];
                            starsLevel1[0].color = noTransparent;
                            starsLevel1[1].color = noTransparent;
                            break;

                        case 3:
                            starsLevel1[0].sprite = starsSprites[1];
                            starsLevel1[1].sprite = starsSprites[1];
                            starsLevel1[2].sprite = starsSprites[1];
                            starsLevel1[0].color = noTransparent;
                            starsLevel1[1].color = noTransparent;
                            starsLevel1[2].color = noTransparent;
                            break;
                    }
                    break;

                case 2:
                    switch (totalStarsInLevel)
                    {
                        case 1:
                            starsLevel2[0].sprite = starsSprites[1];
                            starsLevel2[0].color = noTransparent;
                            break;

                        case 2:
                            starsLevel2[0].sprite = starsSprites[1];
                            starsLevel2[1].sprite = starsSprites[1];
                            starsLevel2[0].color = noTransparent;
                            starsLevel2[1].color = noTransparent;
                            break;

                        case 3:
                            starsLevel2[0].sprite = starsSprites[1];
                            starsLevel2[1].sprite = starsSprites[1];
                            starsLevel2[2].sprite = starsSprites[1];
                            starsLevel2[0].color = noTransparent;
                            starsLevel2[1].color = noTransparent;
                            starsLevel2[2].color = noTransparent;
                            break;
                    }
                    break;

                case 3:
                    switch (totalStarsInLevel)
                    {
                        case 1:
                            starsLevel3[0].sprite = starsSprites[1];
                            starsLevel3[0].color = noTransparent;
                            break;

                        case 2:
                            starsLevel3[0].sprite = starsSprites[1];
                            starsLevel3[1].sprite = starsSprites[1];
                            starsLevel3[0].color = noTransparent;
                            starsLevel3[1].color = noTransparent;
                            break;

                        case 3:
                            starsLevel3[0].sprite = starsSprites[1];
                            starsLevel3[1].sprite = starsSprites[1];
                            starsLevel3[2].sprite = starsSprites[1];
                            starsLevel3[0].color = noTransparent;
                            starsLevel3[1].color = noTransparent;
                            starsLevel3[2].color = noTransparent;
                            break;
                    }
                    break;

                case 4:
                    switch (totalStarsInLevel)
                    {
                        case 1:
                            starsLevel4[0].sprite = starsSprites[1];
                            starsLevel4[0].color = noTransparent;
                            break;

                        case 2:
                            starsLevel4[0].sprite = starsSprites[1];
                            starsLevel4[1].sprite = starsSprites[1];
                            starsLevel4[0].color = noTransparent;
                            starsLevel4[1].color = noTransparent;
                            break;

                        case 3:
                            starsLevel4[0].sprite = starsSprites[1];
                            starsLevel4[1].sprite = starsSprites[1];
                            starsLevel4[2].sprite = starsSprites[1];
                            starsLevel4[0].color = noTransparent;
                            starsLevel4[1].color = noTransparent;
                            starsLevel4[2].color = noTransparent;
                            break;
                    }
                    break;

                case 5:
                    switch (totalStarsInLevel)
                    {
                        case 1:
                            starsLevel5[0].sprite = starsSprites[1];
                            starsLevel5[0].color = noTransparent;
                            break;

                        case 2:
                            starsLevel5[0].sprite = starsSprites[1];
                            starsLevel5[1].sprite = starsSprites[1];
                            starsLevel5[0].color = noTransparent;
                            starsLevel5[1].color = noTransparent;
                            break;

                        case 3:
                            starsLevel5[0].sprite = starsSprites[1];
                            starsLevel5[1].sprite = starsSprites[1];
                            starsLevel5[2].sprite = starsSprites[1];
                            starsLevel5[0].color = noTransparent;
                            starsLevel5[1].color = noTransparent;
                            starsLevel5[2].color = noTransparent;
                            break;
                    }
                    break;

                case 6:
                    switch (totalStarsInLevel)
                    {
                        case 1:
                            starsLevel6[0].sprite = starsSprites[1];
                            starsLevel6[0].color = noTransparent;
                            break;

                        case 2:
                            starsLevel6[0].sprite = starsSprites[1];
                            starsLevel6[1].sprite = starsSprites[1];
                            starsLevel6[0].color = noTransparent;
                            starsLevel6[1].color = noTransparent;
                            break;

                        case 3:
                            starsLevel6[0].sprite = starsSprites[1];
                            starsLevel6[1].sprite = starsSprites[1];
                            starsLevel6[2].sprite = starsSprites[1];
                            starsLevel6[0].color = noTransparent;
                            starsLevel6[1].color = noTransparent;
                            starsLevel6[2].color = noTransparent;
                            break;
                    }
                    break;
            }
        }
    }

    private void InitializeBtnColors()
    {
        // Captured from the Easy button's Image before SelectMediumMode, because ReturnBtnToNormal
        // paints every button with this colour and it would still be the default Color until this
        // line runs.
        difficultyBtnNormalColor = difficultyButtons[0].GetComponent<Image>().color;

        SelectMediumMode();
    }

    /// <summary>
    /// Like the other Select methods, this first resets all buttons and then enlarges the chosen
    /// one to 1.3 times its size and tints it. The Easy button has no child images to tint.
    /// </summary>
    public void SelectEasyMode()
    {
        ReturnBtnToNormal();

        difficultyButtons[0].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[0].GetComponent<Image>().color = difficultyBtnSelectedColor;

        selectedDifficulty = 0;
    }

    public void SelectMediumMode()
    {
        ReturnBtnToNormal();

        difficultyButtons[1].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[1].GetComponent<Image>().color = difficultyBtnSelectedColor;
        // GetChild(0) requires the Medium button to have at least one child. The null check only
        // covers a child that has no Image component.
        if (difficultyButtons[1].transform.GetChild(0).GetComponent<Image>() != null)
            difficultyButtons[1].transform.GetChild(0).GetComponent<Image>().color = difficultyBtnSelectedColor;

        selectedDifficulty = 1;
    }

    public void SelectHardMode()
    {
        ReturnBtnToNormal();

        difficultyButtons[2].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[2].GetComponent<Image>().color = difficultyBtnSelectedColor;
        // The Hard button needs at least two children, both read here, whose Images are tinted
        // along with the button.
        if (difficultyButtons[2].transform.GetChild(0).GetComponent<Image>() != null)
            difficultyButtons[2].transform.GetChild(0).GetComponent<Image>().color = difficultyBtnSelectedColor;
        if (difficultyButtons[2].transform.GetChild(1).GetComponent<Image>() != null)
            difficultyButtons[2].transform.GetChild(1).GetComponent<Image>().color = difficultyBtnSelectedColor;

        selectedDifficulty = 2;
    }

    /// <summary>
    /// Resets the scale and colour of every button and of the child Images the Medium and Hard
    /// selections tint. It indexes buttons 1 and 2 directly, so at least three buttons are
    /// required.
    /// </summary>
    private void ReturnBtnToNormal()
    {
        for (int i = 0; i < difficultyButtons.Length; i++)
        {
            difficultyButtons[i].transform.localScale = Vector3.one;
            difficultyButtons[i].GetComponent<Image>().color = difficultyBtnNormalColor;
        }

        if (difficultyButtons[1].transform.GetChild(0).GetComponent<Image>() != null)
            difficultyButtons[1].transform.GetChild(0).GetComponent<Image>().color = difficultyBtnNormalColor;
        if (difficultyButtons[2].transform.GetChild(0).GetComponent<Image>() != null)
            difficultyButtons[2].transform.GetChild(0).GetComponent<Image>().color = difficultyBtnNormalColor;
        if (difficultyButtons[2].transform.GetChild(1).GetComponent<Image>() != null)
            difficultyButtons[2].transform.GetChild(1).GetComponent<Image>().color = difficultyBtnNormalColor;
    }

    private void ShowCubes()
    {
        // The cube total is read from the PlayerPrefs int key held in PlayerPrefsData.CubesPickup;
        // a missing key shows 0.
        earnedCubes.text = PlayerPrefs.GetInt(PlayerPrefsData.CubesPickup).ToString();
    }

    /// <summary>
    /// The parameter is the leaderboard row index from GetLeaderboardData. The three SetPlace
    /// methods differ only in the trophy sprite they assign.
    /// </summary>
    private void SetFirstPlace(int level)
    {
        rankTrophyImgs[level].sprite = goldenTrophy;
        standardMedal[level].SetActive(false);
        rankTrophyImgs[level].gameObject.SetActive(true);
    }

    private void SetSecondPlace(int level)
    {
        rankTrophyImgs[level].sprite = silverTrophy;
        standardMedal[level].SetActive(false);
        rankTrophyImgs[level].gameObject.SetActive(true);
    }

    private void SetThirdPlace(int level)
    {
        rankTrophyImgs[level].sprite = bronzeTrophy;
        standardMedal[level].SetActive(false);
        rankTrophyImgs[level].gameObject.SetActive(true);
    }

    /// <summary>
    /// Started by name from NextLevel and PreviousLevel. level is read after the wait, so several
    /// quick presses, each starting a coroutine, all show the latest level.
    /// </summary>
    IEnumerator StartNewAnimation()
    {
        yield return new WaitForSeconds(timeToStartNewAnimation);

        cameraAnimator.SetInteger("selectedLevel", level);

        bool state = levelsInScene[level - 1].GetState();

        levelInfoManager.SetInfo(level, state);

        // Resets the difficulty to Medium each time the shown level changes.
        SelectMediumMode();
    }

    IEnumerator WaitAndStartLevel()
    {
        // The one-second wait runs between the finishInfo trigger set in StartLevel and the start
        // of the load.
        yield return new WaitForSeconds(1f);
        // The scene name is built from the level number, so level 3 loads "Level3".
        uiManager.Loader.LoadAsync("Level" + level);
    }
}
