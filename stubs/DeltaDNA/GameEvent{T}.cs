// Stand-in for the DeltaDNA SDK's GameEvent<T>: an event name and the parameters added to it.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent<T> where T : GameEvent<T>
    {
        public string Name { get; private set; }
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            Name = name;
        }

        public T AddParam(string key, object value)
        {
            Parameters[key] = value;
            return (T)this;
        }
    }
}
