// Stand-in for the Adjust SDK's Adjust: start keeps the config, trackEvent records each event (no network)
// and reports it tracked to the config's event-success delegate, as the SDK does once its server answers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class Adjust : MonoBehaviour
    {
        public static AdjustConfig config;
        public static readonly List<AdjustEvent> trackedEvents = new List<AdjustEvent>();

        public static void start(AdjustConfig adjustConfig)
        {
            config = adjustConfig;
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            trackedEvents.Add(adjustEvent);

            if (config != null && config.eventSuccessDelegate != null)
            {
                AdjustEventSuccess success = new AdjustEventSuccess();
                success.Message = "Event tracked";
                success.Timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                success.EventToken = adjustEvent.eventToken;
                config.eventSuccessDelegate(success);
            }
        }
    }
}
