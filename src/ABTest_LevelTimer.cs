/*
 * Times a level from scene start and reports DeltaDNA missionStarted and missionCompleted events
 * named after the active scene, treating Level1var1 as Level1. Update adds frame time while
 * counting is on. LevelFinished stops the timer and sends the elapsed time as minutes:seconds,
 * along with the ABTest_AdCounter count when an instance exists.
 */
using UnityEngine;
using DeltaDNA;
using UnityEngine.SceneManagement;

public class ABTest_LevelTimer : MonoBehaviour
{
    public static ABTest_LevelTimer instance;

    private float timer;
    private bool isCounting;

    private string currentLevel;

    private int minutes;
    private int seconds;    

    // Use this for initialization
    void Start()
    {
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}        

        timer = 0f;
        isCounting = true;

        currentLevel = SceneManager.GetActiveScene().name;
        if(currentLevel == "Level1var1")
        {
            currentLevel = "Level1";
        }

        LevelStarted();
    }

    private void Update()
    {
        if (isCounting)
        {
            timer += Time.deltaTime;
        }     
    }

    void LevelStarted()
    {
        if (DDNA.Instance.HasStarted)
        {
            GameEvent _gameEvent = new GameEvent("missionStarted");
            _gameEvent.AddParam("isTutorial", false);
            _gameEvent.AddParam("missionName", currentLevel);
            DDNA.Instance.RecordEvent(_gameEvent);
        }
    }

    public void LevelFinished()
    { 
        if (DDNA.Instance.HasStarted)
        {
            // Counting stops only when the SDK has started; otherwise the timer keeps running.
            isCounting = false;

            // Fractions are truncated. For example, 125.7 s becomes 125, giving minutes 2 and
            // seconds 5, which is sent as "2:5" with no zero padding.
            int _time = (int)timer;
            minutes = _time / 60;
            seconds = _time - minutes * 60;
            string missionTime = minutes + ":" + seconds;

            GameEvent _gameEvent = new GameEvent("missionCompleted");
            _gameEvent.AddParam("isTutorial", false);
            _gameEvent.AddParam("missionName", currentLevel);
            _gameEvent.AddParam("missions_levelFinishedTimestamp", missionTime);
            if(ABTest_AdCounter.instance != null)
            {
                _gameEvent.AddParam("ads_numberOfAds", ABTest_AdCounter.instance.AdCount);
            }
            DDNA.Instance.RecordEvent(_gameEvent);
        } 
    }
}
