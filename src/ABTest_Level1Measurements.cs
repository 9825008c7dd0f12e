/*
 * Records DeltaDNA events for the start and finish of level 1, the start of level 2, and ads seen
 * on level 1. Start keeps the first instance in the static field and destroys duplicates. It then
 * identifies the level from the active scene name and sends the matching started event at once.
 * Level1Finished reports only when that scene was Level1 or Level1var1.
 */
using UnityEngine;
using DeltaDNA;
using UnityEngine.SceneManagement;

public class ABTest_Level1Measurements : MonoBehaviour
{
    public static ABTest_Level1Measurements instance;

    private bool isLevel1;
    private bool isLevel2;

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

        // Any scene other than Level2, Level1 or Level1var1 leaves both flags false. In that case
        // no started event is sent, and Level1Finished records nothing.
        if (SceneManager.GetActiveScene().name == "Level2")
        {
            isLevel2 = true;
            Level2Started();
        }
        else if(SceneManager.GetActiveScene().name == "Level1" || SceneManager.GetActiveScene().name == "Level1var1")
        {
            isLevel1 = true;
            Level1Started();
        }
    }
    public void Level1Started()
    {
        if(DDNA.Instance.HasStarted)
        {
            GameEvent _gameEvent = new GameEvent("missions_level1Started");
            DDNA.Instance.RecordEvent(_gameEvent);
            Debug.Log("LEVEL 1 STARTED RECORDED");
        }
    }

    public void Level1Finished()
    {
        if (DDNA.Instance.HasStarted && isLevel1)
        {
            GameEvent _gameEvent = new GameEvent("missions_level1Finished");
            DDNA.Instance.RecordEvent(_gameEvent);
            Debug.Log("LEVEL 1 FINISHED RECORDED");
        }
    }

    /// <summary>
    /// Unlike Level1Finished, this does not check isLevel1, so it records from any scene once the
    /// SDK has started.
    /// </summary>
    public void Level1AdsCount(string adSubSection)
    {
        if(DDNA.Instance.HasStarted)
        {
            GameEvent _gameEvent = new GameEvent("ads_level1AdsCounter");
            _gameEvent.AddParam("ads_adSubSection", adSubSection);
            DDNA.Instance.RecordEvent(_gameEvent);
        }
    }

    public void Level2Started()
    {
        if (DDNA.Instance.HasStarted)
        {
            GameEvent _gameEvent = new GameEvent("missions_level2Started");
            DDNA.Instance.RecordEvent(_gameEvent);
            Debug.Log("LEVEL 2 STARTED RECORDED");
        }
    }
}
