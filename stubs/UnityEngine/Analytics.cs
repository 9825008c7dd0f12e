// Stand-in for the engine's analytics service (UnityEngine.Analytics): CustomEvent logs the event and
// keeps a copy in Events, which a run can read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static readonly List<(string name, Dictionary<string, object> data)> Events = new List<(string name, Dictionary<string, object> data)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Events.Add((customEventName, copy));
            Debug.Log("Analytics event " + customEventName + " " + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
