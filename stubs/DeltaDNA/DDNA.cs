// Stand-in for the DeltaDNA SDK's DDNA: keeps the settings it is given and logs each event recorded (no network).
using System.Linq;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA : Singleton<DDNA>
    {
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

        /// <summary>
        /// Only stores the key and URLs and sets HasStarted; the real DeltaDNA SDK also starts a
        /// session here, which this stub never does.
        /// </summary>
        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
            EnvironmentKey = envKey;
            CollectURL = collectURL;
            EngageURL = engageURL;
            HasStarted = true;
        }

        public void RecordEvent<T>(T gameEvent) where T : GameEvent<T>
        {
            Debug.Log("[DDNA] Recorded event " + gameEvent.Name + " " + string.Join(", ", gameEvent.Parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
