/*
 * StartRequest stores the method and payload and hands the request to the manager. OnProcess sends
 * it and fills the error, response and code that OnRequestDone then reads, so OnProcess has to
 * finish first.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

// A request to the game server: METHOD <GAME_SERVER_URL>/<sRequestName> with a JSON payload.
// Without the GAME_SERVER_URL setting nothing is sent and the request fails at once (the game stays offline).
public abstract class NetRequestBase : RequestBase
{
	public enum MethodEnum
	{
		get,
		post
	}

	public static readonly string emptyPayload = string.Empty;

	private MethodEnum m_eMethod;
	private string m_sPayload;
	private Dictionary<string, string> m_dictHeaders = new Dictionary<string, string>();

	private string m_sError = null;
	private string m_sResponse = null;
	private int m_nResponseCode = 0;

	protected abstract string sRequestName { get; }

	private static string sServerUrl
	{
		get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL"); }
	}

	public NetRequestBase(RequestManager controller)
	{
		SetManager(controller);
		// Every request sends the JSON content type, GET requests included.
		m_dictHeaders["Content-Type"] = "application/json";
	}

	protected void StartRequest(MethodEnum method, string payload)
	{
		m_eMethod = method;
		m_sPayload = payload;

		m_pManager.MakeRequest(this);
	}

	public override IEnumerator OnProcess()
	{
		if (string.IsNullOrEmpty(sServerUrl))
		{
			// Leaves the response null and the code at 0, so OnRequestDone reports a null payload
			// and takes the error handler.
			m_sError = "GAME_SERVER_URL is not set";
			yield break;
		}

		// Trimming avoids a double slash: a setting of "base/" with request name "player" gives
		// "base/player".
		string sUrl = sServerUrl.TrimEnd('/') + "/" + sRequestName;
		UnityWebRequest pWebRequest = new UnityWebRequest(sUrl, m_eMethod == MethodEnum.post ? UnityWebRequest.kHttpVerbPOST : UnityWebRequest.kHttpVerbGET);
		// Only POST gets a body; a GET request ignores its payload.
		if (m_eMethod == MethodEnum.post)
		{
			pWebRequest.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(m_sPayload));
		}
		pWebRequest.downloadHandler = new DownloadHandlerBuffer();
		foreach (KeyValuePair<string, string> header in m_dictHeaders)
		{
			pWebRequest.SetRequestHeader(header.Key, header.Value);
		}

		if (m_pManager.bShowDebug)
		{
			Debug.Log(pWebRequest.method + " " + sUrl + "\n" + m_pManager.HeadersToString(m_dictHeaders) + m_sPayload);
		}

		UnityWebRequestAsyncOperation pOperation = pWebRequest.SendWebRequest();
		while (!pOperation.isDone)
		{
			yield return null;
		}

		m_nResponseCode = (int)pWebRequest.responseCode;
		m_sError = pWebRequest.error;
		m_sResponse = pWebRequest.downloadHandler.text;
	}

	public override void OnRequestDone()
	{
		if (m_pManager.bShowDebug)
		{
			Debug.Log(sRequestName + " -> " + m_nResponseCode + " " + (m_sError != null ? m_sError : m_sResponse));
		}

		// payload is null when the request failed
		m_pManager.OnDownloadComplete(this, m_sError == null ? m_sResponse : null, m_nResponseCode);

		// Success is judged only by the error being null, not by the response code.
		if (m_sError == null)
		{
			m_pManager.DefaultSuccessHandler(this);
		}
		else
		{
			m_pManager.DefaultErrorHandler(this);
		}
	}
}
