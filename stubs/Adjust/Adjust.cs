// Stand-in for the Adjust SDK's Adjust: start keeps the config and makes the SDK's scene object, which reports the install's
// attribution (organic: no campaign) to the config's attribution delegate once started (its Start, the next frame);
// trackEvent logs each event through the config's log delegate (no network) and reports it tracked to the config's
// event-success delegate, as the SDK does once its server answers.
using System;
using System.Linq;
using UnityEngine;

namespace com.adjust.sdk
{
    public class Adjust : MonoBehaviour
    {
        public static AdjustConfig config;

        public static void start(AdjustConfig adjustConfig)
        {
            config = adjustConfig;
            new GameObject("Adjust").AddComponent<Adjust>();
        }

        void Start()
        {
            Log("Attribution: network Organic, no campaign");
            if (config != null && config.attributionChangedDelegate != null)
            {
                config.attributionChangedDelegate(new AdjustAttribution { network = "Organic", trackerName = "Organic" });
            }
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            Log("Event tracked: " + adjustEvent.eventToken + " " + string.Join(", ", adjustEvent.callbackParameters.Select(p => p.Key + "=" + p.Value)));

            if (config != null && config.eventSuccessDelegate != null)
            {
                AdjustEventSuccess success = new AdjustEventSuccess();
                success.Message = "Event tracked";
                success.Timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                success.EventToken = adjustEvent.eventToken;
                config.eventSuccessDelegate(success);
            }
        }

        static void Log(string message)
        {
            if (config != null && config.logDelegate != null)
            {
                config.logDelegate("[Adjust] " + message);
            }
        }
    }
}
