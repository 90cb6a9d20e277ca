// Stand-in for the Adjust SDK's AdjustConfig: keeps the settings and callbacks the game hands to Adjust.start.
using System;

namespace com.adjust.sdk
{
    public class AdjustConfig
    {
        public readonly string appToken;
        public readonly AdjustEnvironment environment;
        public readonly bool allowSuppressLogLevel;
        public AdjustLogLevel logLevel = AdjustLogLevel.Info;
        public bool sendInBackground;
        public bool eventBufferingEnabled;
        public bool launchDeferredDeeplink;
        public Action<string> logDelegate;
        public Action<AdjustEventSuccess> eventSuccessDelegate;
        public Action<AdjustEventFailure> eventFailureDelegate;
        public Action<AdjustSessionSuccess> sessionSuccessDelegate;
        public Action<AdjustSessionFailure> sessionFailureDelegate;
        public Action<string> deferredDeeplinkDelegate;
        public Action<AdjustAttribution> attributionChangedDelegate;

        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
            this.allowSuppressLogLevel = allowSuppressLogLevel;
        }

        public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }
        public void setSendInBackground(bool sendInBackground) { this.sendInBackground = sendInBackground; }
        public void setEventBufferingEnabled(bool eventBufferingEnabled) { this.eventBufferingEnabled = eventBufferingEnabled; }
        public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink) { this.launchDeferredDeeplink = launchDeferredDeeplink; }

        // sceneName names the GameObject the real SDK sends its callbacks to; the stand-in calls the delegates directly.
        public void setLogDelegate(Action<string> logDelegate, string sceneName = "Adjust") { this.logDelegate = logDelegate; }
        public void setEventSuccessDelegate(Action<AdjustEventSuccess> eventSuccessDelegate, string sceneName = "Adjust") { this.eventSuccessDelegate = eventSuccessDelegate; }
        public void setEventFailureDelegate(Action<AdjustEventFailure> eventFailureDelegate, string sceneName = "Adjust") { this.eventFailureDelegate = eventFailureDelegate; }
        public void setSessionSuccessDelegate(Action<AdjustSessionSuccess> sessionSuccessDelegate, string sceneName = "Adjust") { this.sessionSuccessDelegate = sessionSuccessDelegate; }
        public void setSessionFailureDelegate(Action<AdjustSessionFailure> sessionFailureDelegate, string sceneName = "Adjust") { this.sessionFailureDelegate = sessionFailureDelegate; }
        public void setDeferredDeeplinkDelegate(Action<string> deferredDeeplinkDelegate, string sceneName = "Adjust") { this.deferredDeeplinkDelegate = deferredDeeplinkDelegate; }
        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate, string sceneName = "Adjust") { this.attributionChangedDelegate = attributionChangedDelegate; }
    }
}
