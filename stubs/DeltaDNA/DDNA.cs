// Stand-in for the DeltaDNA SDK's DDNA: keeps the settings it is given and records each event (no network).
using System.Collections.Generic;

namespace DeltaDNA
{
    public class DDNA : Singleton<DDNA>
    {
        public readonly List<(string Name, Dictionary<string, object> Parameters)> RecordedEvents = new List<(string Name, Dictionary<string, object> Parameters)>();

        public string ClientVersion { get; set; }
        public string HashSecret { get; set; }
        public Logger.Level LoggingLevel { get; private set; }
        public string EnvironmentKey { get; private set; }
        public string CollectURL { get; private set; }
        public string EngageURL { get; private set; }
        public bool HasStarted { get; private set; }

        public void SetLoggingLevel(Logger.Level level)
        {
            LoggingLevel = level;
        }

        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
            EnvironmentKey = envKey;
            CollectURL = collectURL;
            EngageURL = engageURL;
            HasStarted = true;
        }

        public void RecordEvent<T>(T gameEvent) where T : GameEvent<T>
        {
            RecordedEvents.Add((gameEvent.Name, new Dictionary<string, object>(gameEvent.Parameters)));
        }
    }
}
