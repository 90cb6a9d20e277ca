// Stand-in for the Flurry plugin's Flurry: keeps the session settings and records each logged event (no network).
using System.Collections.Generic;

namespace Analytics
{
    public sealed class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public readonly List<(string Name, Dictionary<string, string> Parameters)> LoggedEvents = new List<(string Name, Dictionary<string, string> Parameters)>();

        public string ApiKeyIOS { get; private set; }
        public string ApiKeyAndroid { get; private set; }
        public string UserID { get; private set; }
        public LogLevel Level { get; private set; }
        public bool SessionStarted { get; private set; }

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
            LoggedEvents.Add((eventName, new Dictionary<string, string>()));
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            LoggedEvents.Add((eventName, new Dictionary<string, string>(parameters)));
        }
    }
}
