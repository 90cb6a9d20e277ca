/*
 * Builds the JSON body for an event upload: a wrapper holding one metrics object with player
 * identity, app version, a fixed game id and the event list. The constructors fill in placeholder
 * identity values, and Init copies the live values from PlayerProgressManager.pPlayerInfoRMSData
 * and AppInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventSentContent
{
	public EventSent_metrics metrics;

	public EventSentContent()
	{
		metrics = new EventSent_metrics();
	}
	
	public void Init(List<EventSent_event> analyticsData)
	{
		metrics.Init(analyticsData);
	}
}


[System.Serializable]
public class EventSent_metrics
{
	public string udid;
	public long pid;
	public string version_name;
	public string game_id;

	/// <summary>
	/// Init stores the caller's list reference itself, not a copy of the list.
	/// </summary>
	public List<EventSent_event> data; //array of events

	public static string GAME_ID_PARAM()
	{
		return "android";
	}

	public EventSent_metrics()
	{
		udid = PlayerInfoRMSData.SUDID_NULL();
		pid = PlayerInfoRMSData.PID_NULL();
		version_name = string.Empty;
		game_id = GAME_ID_PARAM();
	}

	public void Init(List<EventSent_event> analyticsData)
	{
		udid = PlayerProgressManager.pPlayerInfoRMSData.m_sSUDID;
		pid = PlayerProgressManager.pPlayerInfoRMSData.m_nPID;
		version_name = AppInfo.CompleteVersionName;
		game_id = GAME_ID_PARAM();

		// The events come from the caller unchanged, so an empty or null list is serialized
		// exactly as given.
		data = analyticsData;
	}
}

[System.Serializable]
public class EventSent_event
{
	public long dt;
	public string evid;
	/// <summary>
	/// A C# field cannot be named params without escaping, so this placeholder name is serialized
	/// and then renamed to "params" in the JSON text by RequestEvent.
	/// </summary>
	public string to_replace_with_params;

	public EventSent_event()
	{
		evid = string.Empty;
		to_replace_with_params = string.Empty;
	}
	
	public void Init()
	{
		evid = string.Empty;
		to_replace_with_params = string.Empty;
		dt = 0; 
	}
}
