/*
 * Collects analytics events and passes them to the transports enabled by a bit mask. Awake stores
 * the singleton, builds one declaration per Statistics.EventOpType value (indexed by the value's
 * integer), creates and initialises each enabled transport, and then calls OnPostInit on all of
 * them. LogEvent hands each event to every transport at once but only raises a flag. The next
 * Update, pause or quit calls ProcessEvents on the transports. On pause, pending events are
 * processed and the transports saved before they are told of the pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so the last instance to wake replaces any earlier one; it stays null until
    /// then.
    /// </summary>
    private static AnalyticsManager s_instance = null;

    public bool bShowDebug;

    [Header("Transports used (AnalyticsEvent.UseTransport* flags)")]
    public int m_nUsedTransportsFlags = AnalyticsEvent.UseAll;

    [Header("Adjust")]
    public string m_sAdjustAppTokenIos;
    public string m_sAdjustAppTokenAndroid;
    public AdjustEnvironment m_eAdjustEnvironment = AdjustEnvironment.Sandbox;
    public AdjustLogLevel m_eAdjustLogLevel = AdjustLogLevel.Info;
    public bool m_bAdjustSendInBackground;
    public bool m_bAdjustEventBuffering;
    public bool m_bAdjustLaunchDeferredDeeplink;
    public bool m_bAdjustPrintAttribution;
    // Adjust event token of each Statistics.EventOpType (by its index); events without a token are not sent to Adjust
    public string[] _adjustEventTokens;

    [Header("DeltaDNA")]
    public string m_sDeltaDNAEnvKey;
    public string m_sDeltaDNACollectUrl;
    public string m_sDeltaDNAEngageUrl;
    public string m_sDeltaDNAHashSecret;

    [Header("Flurry")]
    public string m_sFlurryKeyIos;
    public string m_sFlurryKeyAndroid;

    private AnalyticsEventDeclaration[] m_arrEventDeclarations;
    private List<TransportBase> m_arrTransports = new List<TransportBase>();
    private bool m_bEventsToProcess = false;

    //--------------------------------------------------------------------------------------------------------------------
    public static AnalyticsManager Instance
    {
        get
        {
            // Only logs the problem; null is still returned, so callers must check it.
            if (s_instance == null)
            {
                Debug.Log("--- AnalyticsManager instance is null - and someone is trying to access it ---");
            }

            return s_instance;
        }
    }

    public static void DebugLog(string sMessage)
    {
        // Prints nothing before Awake or while bShowDebug is off.
        if (s_instance != null && s_instance.bShowDebug)
        {
            Debug.Log("[Analytics] " + sMessage);
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        s_instance = this;

        int nEvents = Enum.GetValues(typeof(Statistics.EventOpType)).Length;
        m_arrEventDeclarations = new AnalyticsEventDeclaration[nEvents];
        // The loop casts 0 to n-1 to the enum, so GetEventDeclaration's (int)type lookup lines up
        // only when the enum's values are exactly 0 to n-1.
        for (int i = 0; i < nEvents; i++)
        {
            m_arrEventDeclarations[i] = Statistics.NewAnalyticsEventDeclaration((Statistics.EventOpType)i);
        }

        if (_adjustEventTokens == null || _adjustEventTokens.Length < nEvents)
        {
            // Pads with null tokens (or creates an all-null array from null) so every event index
            // is in range; a longer array keeps its extra tokens.
            Array.Resize(ref _adjustEventTokens, nEvents);
        }

        // The creation order (File, MSA, Adjust, DeltaDNA, Flurry) fixes m_arrTransports' order,
        // and with it the order in which transports receive events, updates and saves.
        if (IsTransportUsed(AnalyticsEvent.UseTransportFile))
        {
            TransportFile pTransportFile = new TransportFile();
            pTransportFile.Init();
            m_arrTransports.Add(pTransportFile);
        }
        if (IsTransportUsed(AnalyticsEvent.UseTransportMSA))
        {
            TransportMSA pTransportMSA = new TransportMSA();
            pTransportMSA.Init();
            m_arrTransports.Add(pTransportMSA);
        }
        if (IsTransportUsed(AnalyticsEvent.UseTransportAdjust))
        {
            TransportAdjust pTransportAdjust = new TransportAdjust();
            pTransportAdjust.Init(m_sAdjustAppTokenIos, m_sAdjustAppTokenAndroid, m_eAdjustEnvironment, m_eAdjustLogLevel, m_bAdjustSendInBackground, m_bAdjustEventBuffering,
                                  m_bAdjustLaunchDeferredDeeplink, m_bAdjustPrintAttribution);
            m_arrTransports.Add(pTransportAdjust);
        }
        if (IsTransportUsed(AnalyticsEvent.UseTransportDeltaDNA))
        {
            TransportDeltaDNA pTransportDeltaDNA = new TransportDeltaDNA();
            pTransportDeltaDNA.Init(m_sDeltaDNAEnvKey, m_sDeltaDNACollectUrl, m_sDeltaDNAEngageUrl, m_sDeltaDNAHashSecret);
            m_arrTransports.Add(pTransportDeltaDNA);
        }
        if (IsTransportUsed(AnalyticsEvent.UseTransportFlurry))
        {
            TransportFlurry pTransportFlurry = new TransportFlurry();
            pTransportFlurry.Init(m_sFlurryKeyIos, m_sFlurryKeyAndroid);
            m_arrTransports.Add(pTransportFlurry);
        }

        // Runs only after every enabled transport has been created and initialised.
        for (int i = 0; i < m_arrTransports.Count; i++)
        {
            m_arrTransports[i].OnPostInit();
        }
    }

    void Update()
    {
        // Events logged during a frame are processed together once, on the next Update.
        if (m_bEventsToProcess)
        {
            ProcessEvents();
        }

        for (int i = 0; i < m_arrTransports.Count; i++)
        {
            m_arrTransports[i].OnUpdate();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Pending events are processed before OnSave, because a paused or quitting app may get
            // no further Update.
            if (m_bEventsToProcess)
            {
                ProcessEvents();
            }

            for (int i = 0; i < m_arrTransports.Count; i++)
            {
                m_arrTransports[i].OnSave();
            }
        }

        // Every transport hears both pause and resume; saving happens only on pause.
        for (int i = 0; i < m_arrTransports.Count; i++)
        {
            m_arrTransports[i].OnApplicationPause(pause);
        }
    }

    void OnApplicationQuit()
    {
        // Quitting takes the pause path: process pending events, save, then notify the transports
        // of the pause.
        OnApplicationPause(true);
    }

    //--------------------------------------------------------------------------------------------------------------------
    private bool IsTransportUsed(int nTransportFlag)
    {
        // All bits of the flag must be set. For example, with mask 5 (File | Adjust), 5 & 2 = 0,
        // so MSA is not used.
        return (m_nUsedTransportsFlags & nTransportFlag) == nTransportFlag;
    }

    public TransportBase GetTransportBase(int transportFlag)
    {
        // Returns the first transport with that flag, or null when it was not enabled.
        for (int i = 0; i < m_arrTransports.Count; i++)
        {
            if (m_arrTransports[i].transportFlag == transportFlag)
            {
                return m_arrTransports[i];
            }
        }

        return null;
    }

    public AnalyticsEventDeclaration GetEventDeclaration(Statistics.EventOpType type)
    {
        // Before Awake the array is null, so this throws.
        return m_arrEventDeclarations[(int)type];
    }

    public void LogEvent(Statistics.EventOpType type, params string[] args)
    {
        // The time stamp is whole seconds since 1970 from TimeManager.
        AnalyticsEvent evt = new AnalyticsEvent(type, GetEventDeclaration(type), TimeManager.EpochTime, args);
        DebugLog("LogEvent " + evt.ToString());

        for (int i = 0; i < m_arrTransports.Count; i++)
        {
            // The same event object is shared by all transports.
            m_arrTransports[i].AddEvent(evt);
        }

        m_bEventsToProcess = true;
    }

    private void ProcessEvents()
    {
        // The flag is cleared first, so an event logged during processing raises it again and is
        // handled on the next Update.
        m_bEventsToProcess = false;

        for (int i = 0; i < m_arrTransports.Count; i++)
        {
            m_arrTransports[i].ProcessEvents();
        }
    }
}
