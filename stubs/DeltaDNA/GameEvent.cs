// Stands in for the deltaDNA SDK's GameEvent: an event name with its parameters.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent
    {
        public string Name { get; }
        internal readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            Name = name;
        }

        public void AddParam(string key, object value)
        {
            Parameters[key] = value;
        }
    }
}
