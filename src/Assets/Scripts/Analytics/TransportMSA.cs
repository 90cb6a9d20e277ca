/*
 * Stores analytics events as brace-wrapped strings of name/value pairs in one static list, which
 * is saved through RMSEventsMSA and uploaded in batches through RequestEvent. ProcessEvents
 * formats the queued events, inserts them at the front of the list and caps its length.
 * RefreshSessionID adds session start and end events based on the stored pause time. OnUpdate
 * decides when to call SyncMetrics, which marks every stored event as syncing and sends them
 * oldest first. OnSyncingResult then removes the marked events on success, or unmarks them on
 * failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ReignsPluginOpenudid;

[System.Serializable]
public class EventMSA
{
    /// <summary>
    /// Set when the event goes into an outgoing batch; only events with this flag are removed after
    /// a successful upload.
    /// </summary>
    [HideInInspector]
    public bool m_bSyncing;
    [HideInInspector]
    public long m_nTimeStamp;
    [HideInInspector]
    public string m_sName = string.Empty;
    [HideInInspector]
    public string m_sParams = string.Empty;

    //-------------------------------------------------------------------------

    public void Init()
    {
        m_sName = string.Empty;
        m_sParams = string.Empty;
        m_bSyncing = false;
        m_nTimeStamp = 0;
    }
}

//-----------------------------------------------------------------------------

[System.Serializable]
public class EventsMSARMSData
{
    /// <summary>
    /// Zero means no session yet; otherwise it holds the EpochTime at which RefreshSessionID
    /// started the current session.
    /// </summary>
    [HideInInspector]
    public long m_nSessionID = 0;
    /// <summary>
    /// Holds the time of the last pause or the last refresh; while it is zero, RefreshSessionID
    /// skips the pause-gap check.
    /// </summary>
    [HideInInspector]
    public long m_nAppPauseTimeStamp = 0;

    /// <summary>
    /// Kept newest first because AddEventMSA inserts at index 0, so the oldest events sit at the
    /// end, where the cap cuts them.
    /// </summary>
    [HideInInspector]
    public List<EventMSA> m_arrEvents = new List<EventMSA>();

    //-------------------------------------------------------------------------

    public void Init()
    {
        m_nSessionID = 0;
        m_nAppPauseTimeStamp = 0;
        m_arrEvents.Clear();
    }
}

//-----------------------------------------------------------------------------

public class TransportMSA : TransportBase
{
    /// <summary>
    /// A pending send request that stays set until SyncMetrics actually starts a batch.
    /// </summary>
    [HideInInspector]
    private bool m_bTryToSendMetrics;
    /// <summary>
    /// True from the moment SyncMetrics sends a batch until OnSyncingResult reports back, which
    /// blocks an overlapping second batch.
    /// </summary>
    [HideInInspector]
    private bool m_bSendingMetrics;

    /// <summary>
    /// Seconds added from Time.deltaTime since the last successful upload; it stops growing once it
    /// reaches m_fSendMetricsMaxDT.
    /// </summary>
    [HideInInspector]
    private float m_fSendMetricsCurrentDT = 0;
    /// <summary>
    /// Countdown that must reach zero before OnUpdate calls SyncMetrics again; it is set to 10 on
    /// each attempt and cleared on success.
    /// </summary>
    [HideInInspector]
    private float m_fSendErrorRetryDelayDT = 0;

    /// <summary>
    /// Both limits start from the static defaults and are replaced by the values passed to
    /// OnSyncingResult after a successful upload.
    /// </summary>
    [HideInInspector]
    private int m_nMinNoOfMetricsToSend = MIN_NO_OF_METRICS_TO_SEND();
    [HideInInspector]
    private float m_fSendMetricsMaxDT = SEND_METRICS_MAX_DT();

    //-------------------------------------------------------------------------

    private static RMSEventsMSA m_pRMSEventsMSA = null;

    /// <summary>
    /// Static, so every instance and SaveRMS share one event list and one session state; LoadRMS
    /// resets it before creating the loader.
    /// </summary>
    [HideInInspector]
    public static EventsMSARMSData m_pEventsMSARMSData = new EventsMSARMSData();

    //-------------------------------------------------------------------------
    
    public TransportMSA()
    {
    }

    //-------------------------------------------------------------------------

    private static int MAX_NO_OF_OFFLINE_METRICS()
    {
        // The cap on stored events; ProcessEvents trims the oldest events beyond this count.
        return 1024;
    }

    /// <summary>
    /// With the default minimum of 1, any stored event already passes the count test, so the time
    /// limit only matters once a result raises the minimum.
    /// </summary>
    public static int MIN_NO_OF_METRICS_TO_SEND()
    {
        return 1;
    }

    public static int SEND_METRICS_MAX_DT()
    {
        return 10;
    }
 
    public static int SESSION_MAX_PAUSED_DT()
    {
		// The longest gap, in EpochTime units, between pause and resume that still counts as the
		// same session.
		return 90;
    }

    //-------------------------------------------------------------------------

    public static void LoadRMS()
    {
        // Only the first call resets and loads; later calls keep the data already in memory.
        if (m_pRMSEventsMSA == null)
        {
            m_pEventsMSARMSData.Init();

            m_pRMSEventsMSA = new RMSEventsMSA();
            m_pRMSEventsMSA.Load();
        }
    }

    public static void SaveRMS()
    {
        // Does nothing until LoadRMS has created the store.
        if (m_pRMSEventsMSA != null)
        {
            m_pRMSEventsMSA.Save();
        }
    }

    //-------------------------------------------------------------------------

    public void Init()
    {
        Init(AnalyticsEvent.UseTransportMSA);
        LoadRMS();
    }

    //-------------------------------------------------------------------------

    public void AddEventMSA(string sName, string sParams, long nTimeStamp)
    {
        EventMSA pEvent = new EventMSA();
        pEvent.Init();

        pEvent.m_sName = sName;
        pEvent.m_sParams = sParams;
        pEvent.m_nTimeStamp = nTimeStamp;
        
        // Inserting at the front keeps the list newest first, and SyncMetrics walks it backwards
        // to send the oldest first.
        m_pEventsMSARMSData.m_arrEvents.Insert(0, pEvent);
    }

    //-------------------------------------------------------------------------

    public string GetMSASpecificParams()
    {
        // With session 42 and version 1.2 the result is "ses_id": "42","v": "1.2", without braces,
        // so callers can wrap it and append more pairs.
        string sSessionID = string.Format("\"{0}\": \"{1}\"", "ses_id", m_pEventsMSARMSData.m_nSessionID.ToString());

        string sAppVersion = string.Format("\"{0}\": \"{1}\"", "v", AppInfo.CompleteVersionName);

        return sSessionID + "," + sAppVersion;
    }

    //-------------------------------------------------------------------------

    public override void ProcessEvents()
    {
        AnalyticsManager.DebugLog("TransportMSA::ProcessEvents");
        
        foreach (AnalyticsEvent evt in m_eventList)
        {
            AnalyticsEventDeclaration decl = AnalyticsManager.Instance.GetEventDeclaration(evt.m_type);

            int iNoOfParams = evt.m_params.Count;
            int iNoOfParamNames = decl.m_paramNameList.Count;

            string sParams = "{";
            sParams += GetMSASpecificParams();
            if (iNoOfParams > 0)
            {
                sParams += ",";
                for (int i = 0; i < iNoOfParams; ++i)
                {
                    // Names beyond the declaration fall back to a single space, and the last pair
                    // gets no comma: names [a] with params [1,2] give "a": "1"," ": "2".
                    sParams += string.Format("\"{0}\": \"{1}\"{2}", (i < iNoOfParamNames ? decl.m_paramNameList[i] : " "), evt.m_params[i].ToString(), (i < iNoOfParams - 1 ? "," : string.Empty));
                }
            }
            sParams += "}";

            // The event keeps its own timestamp, so the upload can report how old it is.
            AddEventMSA(decl.m_name, sParams, evt.m_timestamp);
        }

        int iNoOfS2SEvents = m_pEventsMSARMSData.m_arrEvents.Count;
        // For example, 1030 stored events give RemoveRange(1024, 6), which drops the six oldest at
        // the end.
        if (MAX_NO_OF_OFFLINE_METRICS() < iNoOfS2SEvents)
        {
            m_pEventsMSARMSData.m_arrEvents.RemoveRange(MAX_NO_OF_OFFLINE_METRICS(), iNoOfS2SEvents - MAX_NO_OF_OFFLINE_METRICS());
        }
        AnalyticsManager.DebugLog("TransportMSA::ProcessEvents: no of offline metrics:" + m_pEventsMSARMSData.m_arrEvents.Count);
        
        base.ProcessEvents();
    }

    //-------------------------------------------------------------------------

    public override void OnSave()
    {
        base.OnSave();
        // Writes the event store on every save, so unsent events are written out too.
        SaveRMS();
    }

    //-------------------------------------------------------------------------

    public override void OnPostInit()
    {
        // A forced refresh always opens a new session; if a session and a pause time are already
        // stored, it closes the old session first.
        RefreshSessionID(true);
    }

    public override void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Resume compares against this pause time to decide whether a new session starts.
            m_pEventsMSARMSData.m_nAppPauseTimeStamp = TimeManager.EpochTime;
        }
        else
        {
            // Not forced, so a new session starts only after a long gap or when the clock has gone
            // backwards.
            RefreshSessionID(false);
        }
    }

    //-------------------------------------------------------------------------

    public void RefreshSessionID(bool bForceRefresh)
    {
        long nNow = TimeManager.EpochTime;

        // With the limit of 90, a pause at 1000 and a resume at 1050 keep the session; a resume at
        // 1100 (gap 100) or at 900 (clock went back) ends it and starts a new one.
        bool bNewSession = bForceRefresh;
        bool bPossiblePause = false;
        if (m_pEventsMSARMSData.m_nSessionID > 0)
        {
            if (m_pEventsMSARMSData.m_nAppPauseTimeStamp > 0)
            {
                // A forced refresh with a stored pause time always writes an end event, even after
                // a short gap.
                bPossiblePause = bForceRefresh;

                if (
                        (nNow > m_pEventsMSARMSData.m_nAppPauseTimeStamp && nNow - m_pEventsMSARMSData.m_nAppPauseTimeStamp > SESSION_MAX_PAUSED_DT()) ||
                        (nNow < m_pEventsMSARMSData.m_nAppPauseTimeStamp)
                    )
                {
                    bNewSession = true;
                    bPossiblePause = true;
                }
            }
        }
        else // launch
        {
            // No stored session means a first launch, so a session starts but no end event is
            // written.
            bNewSession = true;
        }

        if (bPossiblePause)
        {
            // send pause event
            long nTimeStampValue = nNow > m_pEventsMSARMSData.m_nAppPauseTimeStamp ? m_pEventsMSARMSData.m_nAppPauseTimeStamp : nNow;

            // The end event is stamped with the smaller of the pause time and now.
            string sParamsEnd = "{";
            sParamsEnd += GetMSASpecificParams() + ",";
            sParamsEnd += string.Format("\"{0}\": \"{1}\"", ParamName.TIME_STAMP, nTimeStampValue.ToString());
            sParamsEnd += "}";

            // Because the end event is added before the start event, it ends up behind it in the
            // newest-first list and is sent first.
            AddEventMSA("msa_session_end", sParamsEnd, nTimeStampValue);

            AnalyticsManager.DebugLog("TransportMSA:: - 'msa_session_end':" + sParamsEnd);
        }

        if (bNewSession)
        {
            // store new SessionID
            string sOldSessionID = m_pEventsMSARMSData.m_nSessionID.ToString();
            // Set before the start event is built, so the event's ses_id is the new session and
            // old_ses_id is the previous one, which is 0 on first launch.
            m_pEventsMSARMSData.m_nSessionID = nNow;

            // send session_start with old SessionID
            string sParamsStart = "{";
            sParamsStart += GetMSASpecificParams() + ",";
            sParamsStart += string.Format("\"{0}\": \"{1}\",\"{2}\": \"{3}\"", ParamName.TIME_STAMP, nNow.ToString(), "old_ses_id", sOldSessionID);
            sParamsStart += "}";

            AddEventMSA("msa_session_start", sParamsStart, nNow);

            AnalyticsManager.DebugLog("TransportMSA:: - 'msa_session_start':" + sParamsStart);
        }

        // Always reset to now, so a later resume or forced refresh measures its gap from this
        // point.
        m_pEventsMSARMSData.m_nAppPauseTimeStamp = nNow;
    }

    //-------------------------------------------------------------------------

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Nothing is timed or sent while RequestEvent is disabled.
        if (RequestEvent.m_bEnabled)
        {
            float fDT = Time.deltaTime;

            if (m_fSendMetricsCurrentDT < m_fSendMetricsMaxDT)
            {
                m_fSendMetricsCurrentDT += fDT;
            }

            if (m_fSendErrorRetryDelayDT > 0)
            {
                if (m_fSendErrorRetryDelayDT > fDT)
                {
                    m_fSendErrorRetryDelayDT -= fDT;
                }
                else
                {
                    m_fSendErrorRetryDelayDT = 0;
                }
            }

            // Only one batch may be outstanding, and an empty store has nothing to send.
            if (!m_bSendingMetrics && m_pEventsMSARMSData.m_arrEvents.Count > 0)
            {
                if (m_pEventsMSARMSData.m_arrEvents.Count >= m_nMinNoOfMetricsToSend || m_fSendMetricsCurrentDT >= m_fSendMetricsMaxDT)
                {
                    // A send also needs a player ID and a network connection; without them no new
                    // request is raised this frame.
                    if (PlayerProgressManager.pPlayerInfoRMSData.m_nPID != PlayerInfoRMSData.PID_NULL() && AppInfo.IsConnectedToNetwork())
                    {
                        m_bTryToSendMetrics = true;
                    }
                }

                // A pending request fires at most once per 10-second window; the delay is set
                // before SyncMetrics, so a failed attempt is not retried on the next frame.
                if (m_bTryToSendMetrics && m_fSendErrorRetryDelayDT <= 0)
                {
                    m_fSendErrorRetryDelayDT = 10; // don't waste your time trying to metrics, also prevents flood errors that could cause discommunication!
                    SyncMetrics();
                }
            }
        }
    }

    //-------------------------------------------------------------------------

    public void SyncMetrics()
    {
        // Flagged first, so a call that cannot send now leaves a request for OnUpdate to retry.
        m_bTryToSendMetrics = true;
        
        if (!m_bSendingMetrics && m_pEventsMSARMSData.m_arrEvents.Count > 0 && PlayerProgressManager.pPlayerInfoRMSData.m_nPID != PlayerInfoRMSData.PID_NULL() && AppInfo.IsConnectedToNetwork())
        {
            m_bTryToSendMetrics = false;
            m_bSendingMetrics = true;

            List<EventSent_event> events = new List<EventSent_event>();
            events.Clear();
            long nNow = TimeManager.EpochTime;

            // Each sent event is marked, so on success only these are removed and events added
            // while the batch is out stay stored.
            for (int i = m_pEventsMSARMSData.m_arrEvents.Count - 1; i >= 0; --i) // need latest to FIFO
            {
                EventSent_event pEvent = new EventSent_event();
                pEvent.Init();
                pEvent.evid = m_pEventsMSARMSData.m_arrEvents[i].m_sName;
                pEvent.to_replace_with_params = m_pEventsMSARMSData.m_arrEvents[i].m_sParams;
                // dt is the event's age at send time, clamped to 0 for a timestamp in the future;
                // an event stamped 100 and sent at 130 gets 30.
                pEvent.dt = nNow > m_pEventsMSARMSData.m_arrEvents[i].m_nTimeStamp ? nNow - m_pEventsMSARMSData.m_arrEvents[i].m_nTimeStamp : 0;
                
                events.Add(pEvent);
                
                m_pEventsMSARMSData.m_arrEvents[i].m_bSyncing = true;
            }

            // Saving before the send stores the syncing marks together with the events.
            SaveRMS();
            RequestEvent.SendEventsToMSA(events);
        }
    }

    /// <summary>
    /// Routes the upload result to the registered MSA transport, and does nothing if none is
    /// registered.
    /// </summary>
    public static void OnSyncingResult(bool bOk, int nMinNoOfMetricsToSend, int nSendMetricsMaxDT)
    {
        TransportBase pTransport = AnalyticsManager.Instance.GetTransportBase(AnalyticsEvent.UseTransportMSA);
        if (pTransport != null)
        {
            TransportMSA pTransportMSA = (TransportMSA)pTransport;
            if (bOk)
            {
                pTransportMSA.ClearSyncingEvents(nMinNoOfMetricsToSend, nSendMetricsMaxDT);
            }
            else
            {
                pTransportMSA.ClearSyncingFlag();
            }
        }
    }

    private void ClearSyncingEvents(int nMinNoOfMetricsToSend, int nSendMetricsMaxDT)
    {
        // Success resets both timers, so the next batch waits for the minimum count or the full
        // maximum wait.
        m_fSendMetricsCurrentDT = 0;
        m_fSendErrorRetryDelayDT = 0;

        m_nMinNoOfMetricsToSend = nMinNoOfMetricsToSend;
        m_fSendMetricsMaxDT = nSendMetricsMaxDT;

        // Walking backwards keeps the remaining indices valid while items are removed.
        for (int i = m_pEventsMSARMSData.m_arrEvents.Count - 1; i >= 0; --i) // need latest to FIFO
        {
            if (m_pEventsMSARMSData.m_arrEvents[i].m_bSyncing)
            {
                m_pEventsMSARMSData.m_arrEvents.RemoveAt(i);
            }
        }
        
        SaveRMS();

        m_bSendingMetrics = false;
    }

    private void ClearSyncingFlag()
    {
        // Failure keeps every event and unmarks them all for the next batch; the retry delay set
        // in OnUpdate still applies.
        for (int i = 0; i < m_pEventsMSARMSData.m_arrEvents.Count; ++i)
        {
            m_pEventsMSARMSData.m_arrEvents[i].m_bSyncing = false;
        }

        SaveRMS();

        // Clearing this last lets OnUpdate start a new batch.
        m_bSendingMetrics = false;
    }

    //-------------------------------------------------------------------------
}
