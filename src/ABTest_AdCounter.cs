/*
 * Counts ads during a scene and reports ad impressions to DeltaDNA. The first instance to run
 * Start is kept in the static instance field, and later copies destroy their game object.
 * ABTest_LevelTimer reads AdCount from that instance to attach it to its mission-completed event.
 */
using UnityEngine;
using DeltaDNA;

public class ABTest_AdCounter : MonoBehaviour
{

    public static ABTest_AdCounter instance;

    private int adCount;

    public int AdCount
    {
        get { return adCount; }
    }

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        // The count starts at zero in each Start and is only raised by IncreaseAdCounter.
        adCount = 0;
    }

    public void IncreaseAdCounter()
    {
        adCount++;
    }

    /// <summary>
    /// The event is recorded only after the SDK has started; otherwise the call does nothing.
    /// </summary>
    public void AdShownEvent(string adProviderName, string adSection, string adSubSection)
    {
        if (DDNA.Instance.HasStarted)
        {
            GameEvent _gameEvent = new GameEvent("ads_adShown");
            _gameEvent.AddParam("ads_adProviderName", "not available");
            _gameEvent.AddParam("ads_adSection", adSection);
            _gameEvent.AddParam("ads_adSubSection", adSubSection);
            DDNA.Instance.RecordEvent(_gameEvent);
        }
    }

}
