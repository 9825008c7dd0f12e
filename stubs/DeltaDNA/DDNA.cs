// Stands in for the deltaDNA SDK's DDNA singleton and its collect and engage services.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA
    {
        public static DDNA Instance { get; private set; } = new DDNA();

        // Stand-in only: a fresh, unstarted SDK for each run or test.
        public static void Reset()
        {
            Instance = new DDNA();
        }

        public string ClientVersion { get; set; }
        public bool HasStarted { get; private set; }

        // Collect side: the events received (name and parameters), for runs to read.
        public readonly List<(string name, Dictionary<string, object> parameters)> Collected = new List<(string, Dictionary<string, object>)>();
        // Engage side: campaign parameters per decision point, set by a run.
        public readonly Dictionary<string, Dictionary<string, object>> Campaigns = new Dictionary<string, Dictionary<string, object>>();
        // Set by a run: engage can't be reached, so each request is answered with an empty response.
        public bool EngageUnreachable;

        public void StartSDK(string envKey, string collectUrl, string engageUrl)
        {
            HasStarted = true;
        }

        public void RecordEvent(GameEvent gameEvent)
        {
            if (!HasStarted) return;
            var parameters = new Dictionary<string, object>(gameEvent.Parameters);
            Collected.Add((gameEvent.Name, parameters));
            Debug.Log("DDNA collect: " + gameEvent.Name + " " + MiniJSON.Json.Serialize(parameters));
        }

        public void RequestEngagement(Engagement engagement, Action<Dictionary<string, object>> callback)
        {
            if (!HasStarted) return;
            if (EngageUnreachable)
            {
                callback(new Dictionary<string, object>());
                return;
            }
            Dictionary<string, object> campaign;
            Campaigns.TryGetValue(engagement.DecisionPoint, out campaign);
            callback(new Dictionary<string, object>
            {
                { "decisionPoint", engagement.DecisionPoint },
                { "parameters", campaign == null ? new Dictionary<string, object>() : new Dictionary<string, object>(campaign) }
            });
        }
    }
}
