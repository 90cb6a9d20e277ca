/*
 * Appends the queued events, one CRLF-ended line each, to analytics.log under the persistent data
 * path, then clears the queue.
 */
using System.IO;
using UnityEngine;

public class TransportFile : TransportBase
{
    private string m_saveFileName = "/analytics.log";

    private string FileName
    {
        get { return Application.persistentDataPath + m_saveFileName; }
    }

    public void Init()
    {
        Init(AnalyticsEvent.UseTransportFile);
    }

    public override void ProcessEvents()
    {
        string data = string.Empty;

        foreach (AnalyticsEvent evt in m_eventList)
        {
            data += (evt.ToString() + "\r\n");
        }

        // An empty queue appends nothing but still creates the file if it is missing.
        File.AppendAllText(FileName, data);

        base.ProcessEvents();
    }
}
