// Stand-in for the Flurry plugin's Flurry: keeps the session settings and logs each event it is handed (no network).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public sealed class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public string ApiKeyIOS { get; private set; }
        public string ApiKeyAndroid { get; private set; }
        public string UserID { get; private set; }
        public LogLevel Level { get; private set; }
        public bool SessionStarted { get; private set; }

        /// <summary>
        /// Only stores both keys; the real Flurry plugin starts a session with the key of the
        /// platform it runs on.
        /// </summary>
        public void StartSession(string apiKeyIOS, string apiKeyAndroid)
        {
            ApiKeyIOS = apiKeyIOS;
            ApiKeyAndroid = apiKeyAndroid;
            SessionStarted = true;
        }

        public void LogUserID(string userID)
        {
            UserID = userID;
        }

        public void SetLogLevel(LogLevel level)
        {
            Level = level;
        }

        public void LogEvent(string eventName)
        {
            Debug.Log("[Flurry] Logged event " + eventName);
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("[Flurry] Logged event " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
