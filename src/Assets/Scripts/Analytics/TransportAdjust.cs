using System;
using Analytics;
using com.adjust.sdk;

internal class TransportAdjust : TransportBase
{
	private bool printAttribution;

    public override void ProcessEvents()
    {
        AnalyticsManager.DebugLog(string.Format("TransportAdjust::ProcessEvents count={0}", m_eventList.Count));
        for (int i = 0; i < m_eventList.Count; ++i)
        {
            AnalyticsEvent evt = m_eventList[i];
            AnalyticsEventDeclaration decl = evt.Declaration;

            string adjustEventToken = null;
            try
            {
                Statistics.EventOpType opType = (Statistics.EventOpType)Enum.Parse(typeof(Statistics.EventOpType), decl.m_name, true);
                adjustEventToken = AnalyticsManager.Instance._adjustEventTokens[(int)opType];
            }
            catch (Exception){}

            if (adjustEventToken == null || adjustEventToken.Length == 0)
                continue;

            AdjustEvent adjustEvent = new AdjustEvent(adjustEventToken);

            if (decl.m_paramNameList.Count <= 0)
            {
                // track event without param
                Adjust.trackEvent(adjustEvent);
            }
            else
            {
                if (decl.m_paramNameList.Count != evt.m_params.Count)
                {
                    AnalyticsManager.DebugLog("Invalid Parameters for Event: " + evt.ToString());
                }

                //track event with param
                for (int k = 0; k < decl.m_paramNameList.Count; ++k)
                {
                    adjustEvent.addCallbackParameter(decl.m_paramNameList[k], evt.m_params[k].ToString());
                }

                Adjust.trackEvent(adjustEvent);
            }
        }

        base.ProcessEvents();
    }

	public void Init(string appTokenIos, string appTokenAndroid, AdjustEnvironment environment, AdjustLogLevel logLevel, bool sendInBackground, bool eventBuffering,
	                        bool launchDeferredDeeplink, bool printAttribution)
    {
        Init(AnalyticsEvent.UseTransportAdjust);

        #if UNITY_IOS
        string appToken = appTokenIos;
        #else
        string appToken = appTokenAndroid;
        #endif

        // App token & environment is required
        // sandbox / production is just for debug, dont forget that in final live game
        AdjustConfig adjustConfig = new AdjustConfig(appToken, environment, logLevel == AdjustLogLevel.Suppress);

        // Change the log level.
        adjustConfig.setLogLevel(logLevel);

        // Enable sending of metrics in background.
        adjustConfig.setSendInBackground(sendInBackground);

        // Enable event buffering.
        adjustConfig.setEventBufferingEnabled(eventBuffering);

        // Enable LaunchDeferredDeeplink flag if you need Adjust SDK 
        // to launch any deeplink after attribution that was
        // not opened during last app session, and will open with current
        // app session.
        adjustConfig.setLaunchDeferredDeeplink(launchDeferredDeeplink);

        // Register a delegate for your custom log events.
        adjustConfig.setLogDelegate(msg => { AnalyticsManager.DebugLog(msg); });

        this.printAttribution = printAttribution;

		// attaching callback handlers
        adjustConfig.setEventSuccessDelegate(EventSuccessCallback, "Adjust");
        adjustConfig.setEventFailureDelegate(EventFailureCallback, "Adjust");
        adjustConfig.setSessionSuccessDelegate(SessionSuccessCallback, "Adjust");
        adjustConfig.setSessionFailureDelegate(SessionFailureCallback, "Adjust");
        adjustConfig.setDeferredDeeplinkDelegate(DeferredDeeplinkCallback, "Adjust");
        adjustConfig.setAttributionChangedDelegate(AttributionChangedCallback, "Adjust");

        // Initialise the Adjust SDK
        Adjust.start(adjustConfig);
    }

    private void AttributionChangedCallback(AdjustAttribution attributionData)
    {
        Statistics.OnAdjustAttributionChanged(attributionData);

		if (!this.printAttribution)
		{
			return;
		}

        AnalyticsManager.DebugLog("Attribution changed!");
		if (attributionData.trackerName != null)
        {
            AnalyticsManager.DebugLog("Tracker name: " + attributionData.trackerName);
        }
        if (attributionData.trackerToken != null)
        {
            AnalyticsManager.DebugLog("Tracker token: " + attributionData.trackerToken);
        }
        if (attributionData.network != null)
        {
            AnalyticsManager.DebugLog("Network: " + attributionData.network);
        }
        if (attributionData.campaign != null)
        {
            AnalyticsManager.DebugLog("Campaign: " + attributionData.campaign);
        }
        if (attributionData.adgroup != null)
        {
            AnalyticsManager.DebugLog("Adgroup: " + attributionData.adgroup);
        }
        if (attributionData.creative != null)
        {
            AnalyticsManager.DebugLog("Creative: " + attributionData.creative);
        }
        if (attributionData.clickLabel != null)
        {
            AnalyticsManager.DebugLog("Click label: " + attributionData.clickLabel);
        }
        if (attributionData.adid != null)
        {
            AnalyticsManager.DebugLog("ADID: " + attributionData.adid);
        }
    }

    private void EventSuccessCallback(AdjustEventSuccess eventSuccessData)
    {
		if (!this.printAttribution)
		{
			return;
		}

		AnalyticsManager.DebugLog("Event tracked successfully!");
        if (eventSuccessData.Message != null)
        {
            AnalyticsManager.DebugLog("Message: " + eventSuccessData.Message);
        }
        if (eventSuccessData.Timestamp != null)
        {
            AnalyticsManager.DebugLog("Timestamp: " + eventSuccessData.Timestamp);
        }
        if (eventSuccessData.Adid != null)
        {
            AnalyticsManager.DebugLog("Adid: " + eventSuccessData.Adid);
        }
        if (eventSuccessData.EventToken != null)
        {
            AnalyticsManager.DebugLog("EventToken: " + eventSuccessData.EventToken);
        }
        if (eventSuccessData.JsonResponse != null)
        {
			AnalyticsManager.DebugLog("JsonResponse: " + eventSuccessData.GetJsonResponse());
        }
    }

	private void EventFailureCallback(AdjustEventFailure eventFailureData)
    {
		if (!this.printAttribution)
		{
			return;
		}

		AnalyticsManager.DebugLog("Event tracking failed!");
        if (eventFailureData.Message != null)
        {
            AnalyticsManager.DebugLog("Message: " + eventFailureData.Message);
        }
        if (eventFailureData.Timestamp != null)
        {
            AnalyticsManager.DebugLog("Timestamp: " + eventFailureData.Timestamp);
        }
        if (eventFailureData.Adid != null)
        {
            AnalyticsManager.DebugLog("Adid: " + eventFailureData.Adid);
        }
        if (eventFailureData.EventToken != null)
        {
            AnalyticsManager.DebugLog("EventToken: " + eventFailureData.EventToken);
        }
        AnalyticsManager.DebugLog("WillRetry: " + eventFailureData.WillRetry.ToString());
        if (eventFailureData.JsonResponse != null)
        {
			AnalyticsManager.DebugLog("JsonResponse: " + eventFailureData.GetJsonResponse());
        }
    }

	private void SessionSuccessCallback(AdjustSessionSuccess sessionSuccessData)
    {
		if (!this.printAttribution)
		{
			return;
		}

		AnalyticsManager.DebugLog("Session tracked successfully!");
        if (sessionSuccessData.Message != null)
        {
            AnalyticsManager.DebugLog("Message: " + sessionSuccessData.Message);
        }
        if (sessionSuccessData.Timestamp != null)
        {
            AnalyticsManager.DebugLog("Timestamp: " + sessionSuccessData.Timestamp);
        }
        if (sessionSuccessData.Adid != null)
        {
            AnalyticsManager.DebugLog("Adid: " + sessionSuccessData.Adid);
        }
        if (sessionSuccessData.JsonResponse != null)
        {
			AnalyticsManager.DebugLog("JsonResponse: " + sessionSuccessData.GetJsonResponse());
        }
    }

	private void SessionFailureCallback(AdjustSessionFailure sessionFailureData)
    {
		if (!this.printAttribution)
		{
			return;
		}

		AnalyticsManager.DebugLog("Session tracking failed!");
        if (sessionFailureData.Message != null)
        {
            AnalyticsManager.DebugLog("Message: " + sessionFailureData.Message);
        }
        if (sessionFailureData.Timestamp != null)
        {
            AnalyticsManager.DebugLog("Timestamp: " + sessionFailureData.Timestamp);
        }
        if (sessionFailureData.Adid != null)
        {
            AnalyticsManager.DebugLog("Adid: " + sessionFailureData.Adid);
        }
        AnalyticsManager.DebugLog("WillRetry: " + sessionFailureData.WillRetry.ToString());
        if (sessionFailureData.JsonResponse != null)
        {
			AnalyticsManager.DebugLog("JsonResponse: " + sessionFailureData.GetJsonResponse());
        }
    }

    private void DeferredDeeplinkCallback(string deeplinkURL)
    {
        Statistics.OnAdjustDeferredDeeplink(deeplinkURL);
		if (!this.printAttribution)
		{
			return;
		}

        AnalyticsManager.DebugLog("Deferred deeplink reported!");
        if (deeplinkURL != null)
        {
            AnalyticsManager.DebugLog("Deeplink URL: " + deeplinkURL);
        }
        else
        {
			AnalyticsManager.DebugLog("Deeplink URL is null!");
        }
    }
}
