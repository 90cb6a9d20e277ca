/*
 * Sends queued analytics events to the DeltaDNA SDK. Init tags the transport with its flag and
 * starts the SDK. ProcessEvents turns each queued event into a GameEvent with lower-cased event
 * and parameter names, records it, and then clears the queue through the base.
 */
using System;
using DeltaDNA;

internal class TransportDeltaDNA : TransportBase
{
    public override void ProcessEvents()
    {
        AnalyticsManager.DebugLog(string.Format("TransportDeltaDNA::ProcessEvents count={0}", m_eventList.Count));
        for (int i = 0; i < m_eventList.Count; ++i)
        {
            AnalyticsEvent evt = m_eventList[i];
            AnalyticsEventDeclaration decl = evt.Declaration;

            string eventName = decl.m_name.ToLower();
            GameEvent deltaDNAEvent = new GameEvent(eventName);

            if (decl.m_paramNameList.Count <= 0)
            {
                // track event without param
                DDNA.Instance.RecordEvent(deltaDNAEvent);
            }
            else
            {
                // AddEvent already drops events with a mismatched count, so for queued events this
                // check only logs.
                if (decl.m_paramNameList.Count != evt.m_params.Count)
                {
                    AnalyticsManager.DebugLog("Invalid Parameters for Event: " + evt.ToString());
                }

                //track event with param
                for (int k = 0; k < decl.m_paramNameList.Count; ++k)
                {
                    string paramName = decl.m_paramNameList[k].ToLower();

                    // Booleans and ints are passed through their typed accessors, and any other
                    // Value is passed as the object itself.
                    if (evt.m_params[k].IsBoolean())
                    {
                        deltaDNAEvent.AddParam(paramName, evt.m_params[k].Bool);
                    }
                    else if (evt.m_params[k].IsInt())
                    {
                        deltaDNAEvent.AddParam(paramName, evt.m_params[k].Int);
                    }
                    else
                    {
                        deltaDNAEvent.AddParam(paramName, evt.m_params[k]);
                    }
                }

                DDNA.Instance.RecordEvent(deltaDNAEvent);
            }
        }

        // Clearing the queue here keeps the same events from being recorded again on the next
        // call.
        base.ProcessEvents();
    }

    public void Init(string envKey, string collectUrl, string engageUrl, string hashSecret)
    {
        // The flag is set first, so AddEvent can accept matching events once the SDK is running.
        Init(AnalyticsEvent.UseTransportDeltaDNA);

        // Verbose debugging from the SDK
        DDNA.Instance.SetLoggingLevel(Logger.Level.DEBUG);

        // Uses bundle version in app info
        DDNA.Instance.ClientVersion = AppInfo.AppVersion;

        // This is required, other Start#### methods will fail to return resonses.
        DDNA.Instance.HashSecret = string.IsNullOrEmpty(hashSecret) ? null : hashSecret;

        // Start the SDK
        DDNA.Instance.StartSDK(envKey, collectUrl, engageUrl);
    }
}
