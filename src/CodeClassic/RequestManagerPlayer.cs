/*
 * Keeps the latest awakened instance as a static singleton, and clears it only when that same
 * instance is destroyed. Each request call raises its class's in-progress flag first, and
 * OnDownloadComplete lowers it when the reply arrives, whether it failed or not.
 */
using UnityEngine;
using System.Collections.Generic;

// The game server's requests of the player: POST player (registration, keeps the id) and POST event (MSA analytics).
public class RequestManagerPlayer : RequestManager
{
	private static RequestManagerPlayer s_instance = null;

	public static RequestManagerPlayer Instance
	{
		get { return s_instance; }
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public void PlayerNetRequest()
	{
		RequestPlayer.m_bOnProgress = true;
		new RequestPlayer(this);
	}

	public void EventNetRequest(List<EventSent_event> analyticsData)
	{
		RequestEvent.m_bOnProgress = true;
		new RequestEvent(this, analyticsData);
	}

	public override void OnDownloadComplete(RequestBase request, string payload, int responseCode)
	{
		if (request is RequestPlayer)
		{
			RequestPlayer.m_bOnProgress = false;
			// A player reply is parsed and saved only on success, while an event reply is passed
			// on even when null.
			if (payload != null)
			{
				RequestPlayer.ProcessResponse(payload);
				PlayerProgressManager.SaveRMS();
			}
		}
		else if (request is RequestEvent)
		{
			RequestEvent.m_bOnProgress = false;
			RequestEvent.ProcessResponse(payload);
		}
	}
}
