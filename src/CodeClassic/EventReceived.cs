/*
 * Holds the server reply to an event upload: a metrics count plus batching limits, pre-filled with
 * TransportMSA defaults so that fields missing from the JSON keep those defaults after an
 * overwrite parse.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EventReceivedContent
{
	public EventReceived_data data;

	public EventReceivedContent()
	{
		data = new EventReceived_data();
	}
	
	public void Init()
	{
		data.Init();
	}
}


[System.Serializable]
public class EventReceived_data
{
	public int metrics;
	public int min_no_of_metrics_to_send;
	public int send_metrics_max_dt;

	public EventReceived_data()
	{
		metrics = 0;
		min_no_of_metrics_to_send = TransportMSA.MIN_NO_OF_METRICS_TO_SEND();
		send_metrics_max_dt = TransportMSA.SEND_METRICS_MAX_DT();
	}

	/// <summary>
	/// Init restores the constructor defaults, so an instance can be reset before it is parsed into
	/// again.
	/// </summary>
	public void Init()
	{
		metrics = 0;
		min_no_of_metrics_to_send = TransportMSA.MIN_NO_OF_METRICS_TO_SEND();
		send_metrics_max_dt = TransportMSA.SEND_METRICS_MAX_DT();
	}
}
