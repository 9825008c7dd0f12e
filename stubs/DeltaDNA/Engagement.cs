// Stands in for the deltaDNA SDK's Engagement: a decision point with its parameters.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class Engagement
    {
        public string DecisionPoint { get; }
        internal readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public Engagement(string decisionPoint)
        {
            DecisionPoint = decisionPoint;
        }

        public void AddParam(string key, object value)
        {
            Parameters[key] = value;
        }
    }
}
