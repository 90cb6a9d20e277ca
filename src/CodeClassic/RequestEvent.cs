/*
 * Sends a batch of analytics events as a POST request named "event" and reads the reply.
 * SendEventsToMSA sends only when a request manager instance exists, no upload is flagged as in
 * progress, a player id is known and the list is non-empty. The constructor serializes the body
 * and starts the request. ProcessResponse parses the reply and reports success and batching limits
 * to TransportMSA.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RequestEvent : NetRequestBase 
{
	public RequestEvent (RequestManager _controller, List<EventSent_event> analyticsData)
		: base(_controller)
	{
		EventSentContent eventSentContent = new EventSentContent();
		eventSentContent.Init(analyticsData);

		string postData = JsonUtility.ToJson(eventSentContent);

		// The rename is a plain text replace over the whole JSON body, applied after
		// serialization.
		postData = postData.Replace("to_replace_with_params", "params");

		StartRequest(MethodEnum.post, postData);
	}

	protected override string sRequestName
	{
		get{ return "event";}
	}

	public static bool m_bOnProgress = false;
	public static bool m_bEnabled = false;

	public static void ProcessResponse(string sPayload)
	{
		bool bSuccess = false;
		EventReceivedContent pEventReceivedContent = null;
		// Defaults are read first, so a reply that is null or reports no metrics still passes
		// usable limits to OnSyncingResult.
		int nMinNoOfMetricsToSend = TransportMSA.MIN_NO_OF_METRICS_TO_SEND();
		int nSendMetricsMaxDt = TransportMSA.SEND_METRICS_MAX_DT();

		if(sPayload != null)
		{
			pEventReceivedContent = new EventReceivedContent();
			pEventReceivedContent.Init();

			try
			{
				JsonUtility.FromJsonOverwrite(sPayload, pEventReceivedContent);
			}
			catch(System.Exception e)
			{
				// A parse failure returns early, so OnSyncingResult is not called for that reply.
				pEventReceivedContent = null;
				Debug.LogError("Error parsing response for event API Call - exception: " + e);
				return;
			}
		}

		// Success needs metrics above zero. For example, a reply with metrics 0 reports false
		// together with the defaults, even if it carried other limits.
		if((pEventReceivedContent != null) && (pEventReceivedContent.data != null) && (pEventReceivedContent.data.metrics > 0))
		{
			nMinNoOfMetricsToSend = pEventReceivedContent.data.min_no_of_metrics_to_send;
			nSendMetricsMaxDt = pEventReceivedContent.data.send_metrics_max_dt;

			bSuccess = true;
		}

		TransportMSA.OnSyncingResult(bSuccess, nMinNoOfMetricsToSend, nSendMetricsMaxDt);
	}

	public static void SendEventsToMSA(List<EventSent_event> analyticsData)
	{
		if(RequestManagerPlayer.Instance != null)
		{
			if(!m_bOnProgress)
			{
				// PID_NULL is 0, so events wait until a player request has stored a real id.
				if(PlayerProgressManager.pPlayerInfoRMSData.m_nPID != PlayerInfoRMSData.PID_NULL())
				{
					if((analyticsData != null) && (analyticsData.Count > 0))
					{
						RequestManagerPlayer.Instance.EventNetRequest(analyticsData);
					}
				}
			}
		}
	}
}
