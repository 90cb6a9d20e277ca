/*
 * Base of the requests: holds the manager they report to and declares a coroutine step and a
 * completion step.
 */
using System.Collections;

public abstract class RequestBase
{
	public bool showConnectingFeedback = false;

	protected RequestManager m_pManager = null;

	public void SetManager(RequestManager pManager)
	{
		m_pManager = pManager;
	}

	public abstract IEnumerator OnProcess();

	public abstract void OnRequestDone();
}
