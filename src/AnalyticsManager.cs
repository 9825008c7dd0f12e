using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Counts the death videos watched and sends the count to Unity Analytics.
/// </summary>
public class AnalyticsManager {

    public static readonly AnalyticsManager Instance = new AnalyticsManager();

    private int deathWatches;

    public void IncrementDeathWatches() {
        deathWatches++;
    }

    public void SendOffDeathVideos() {
        Analytics.CustomEvent("DeathVideos", new Dictionary<string, object> { { "count", deathWatches } });
    }
}
