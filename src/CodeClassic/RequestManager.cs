/*
 * A MonoBehaviour that runs requests as coroutines. MakeRequest binds the request to this manager
 * and starts ProcessRequest, which waits on the request's OnProcess and then calls OnRequestDone.
 * The handler methods are empty virtual hooks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RequestManager : MonoBehaviour
{
	public bool bShowDebug;

	public virtual IEnumerator ProcessRequest(RequestBase request)
	{
		if(request.showConnectingFeedback)
		{
		}

		yield return request.OnProcess();

		if(request.showConnectingFeedback)
		{
		}

		request.OnRequestDone();
	}

	public virtual void DefaultSuccessHandler(RequestBase request)
	{

	}

	public virtual void DefaultErrorHandler(RequestBase request)
	{

	}

	public virtual void OnDownloadComplete(RequestBase request, string payload, int responseCode)
	{
	}

	public void MakeRequest(RequestBase request)
	{
		// Binding comes first because StartCoroutine runs the coroutine up to its first yield
		// before it returns.
		request.SetManager(this);
		StartCoroutine(ProcessRequest(request));
	}

	/// <summary>
	/// Each header becomes one "Key: Value" line ending in a newline; an empty dictionary gives an
	/// empty string.
	/// </summary>
	public string HeadersToString(Dictionary<string,string> headers)
	{
		string result = string.Empty;
		foreach(KeyValuePair<string,string> keyValue in headers)
		{
			result += keyValue.Key + ": " + keyValue.Value + "\n";
		}
		return result;
	}
}
