/*
 * Base for analytics transports. AddEvent queues the events declared for this transport, a
 * subclass's ProcessEvents sends the queue and then calls the base to clear it, and the other
 * virtuals are hooks for save, post-init, pause and per-frame work. Init must set the flag before
 * any events are added.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Assertions;
public class TransportBase
{
    static TransportBase()
    {
        Assert.raiseExceptions = true;
    }

    protected List<AnalyticsEvent> m_eventList = new List<AnalyticsEvent>();

    protected int m_nEvents = 0;

    protected int m_transportFlag;
    public int transportFlag { get { return m_transportFlag; } }

    public void Init(int transportFlag)
    {
        this.m_transportFlag = transportFlag;

        m_nEvents = Enum.GetValues(typeof(Statistics.EventOpType)).Length;
    }

    public void AddEvent(AnalyticsEvent evt)
    {
        AnalyticsEventDeclaration decl = AnalyticsManager.Instance.GetEventDeclaration(evt.m_type);

        // An event whose parameter count differs from its declaration is dropped without any log.
        if (decl.m_paramNameList.Count != evt.m_params.Count)
        {
            return;
        }

        // Every bit of the transport flag must be set in the usage flags, so a flag of zero would
        // accept every event.
        if ((decl.m_usageFlags & m_transportFlag) == m_transportFlag)
        {
            m_eventList.Add(evt);
        }
    }

    public virtual void ProcessEvents()
    {
        m_eventList.Clear();
    }

    public virtual void OnSave()
    {
    }

    public virtual void OnPostInit()
    {
    }

    public virtual void OnApplicationPause(bool pauseStatus)
    {
    }

    protected virtual void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }

    // this method will be useful for the MSA/Bulk to upload the analyics part in the main thread
    public virtual void OnUpdate()
    {
    }
}
