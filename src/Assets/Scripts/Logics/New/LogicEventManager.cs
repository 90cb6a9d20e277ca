/*
 * Static event bus keyed by name: listeners register under a string, and TriggerEvent calls each
 * one with an EventData. ELogicEventType values are turned into names through a lazily built
 * cache, and each name equals the value's ToString(), so listeners for an enum value and for its
 * name string are the same. There is no call to stop listening; a listener whose
 * UnityEngine.Object target has been destroyed is removed the next time its event fires. The
 * listener table is static, so registrations last for the whole run.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

// events by name: ELogicEventType names, or any other string (e.g. the magic dust EEntityInventory names)
public static class LogicEventManager
{
    /// <summary>
    /// Stays null until InitEventNames runs; GetEventName builds it on first use.
    /// </summary>
    private static Dictionary<ELogicEventType, string> s_dictEventNames = null;
    private static Dictionary<string, List<UnityAction<EventData>>> s_dictListeners = new Dictionary<string, List<UnityAction<EventData>>>();

    public static void InitEventNames()
    {
        s_dictEventNames = new Dictionary<ELogicEventType, string>();
        foreach (ELogicEventType eType in Enum.GetValues(typeof(ELogicEventType)))
        {
            s_dictEventNames[eType] = eType.ToString();
        }
    }

    public static string GetEventName(ELogicEventType eType)
    {
        if (s_dictEventNames == null)
        {
            InitEventNames();
        }

        string sName;
        return s_dictEventNames.TryGetValue(eType, out sName) ? sName : eType.ToString();
    }

    public static void StartListening(string sEventName, UnityAction<EventData> aListener)
    {
        List<UnityAction<EventData>> arrListeners;
        if (!s_dictListeners.TryGetValue(sEventName, out arrListeners))
        {
            arrListeners = new List<UnityAction<EventData>>();
            s_dictListeners.Add(sEventName, arrListeners);
        }

        // Delegates with the same method and target compare equal, so registering a listener twice
        // still calls it only once.
        if (!arrListeners.Contains(aListener))
        {
            arrListeners.Add(aListener);
        }
    }

    public static void TriggerEvent(string sEventName)
    {
        // EventData is a struct, so this is a zeroed copy with valueInt 0.
        EventData pData = EventData.EmptyEventData;
        TriggerEvent(sEventName, ref pData);
    }

    public static void TriggerEvent(string sEventName, ref EventData pData)
    {
        List<UnityAction<EventData>> arrListeners;
        if (!s_dictListeners.TryGetValue(sEventName, out arrListeners))
        {
            return;
        }

        // nobody stops listening: a listener whose object was destroyed is dropped here
        foreach (UnityAction<EventData> aListener in arrListeners.ToArray())
        {
            // ReferenceEquals confirms that a real target object exists, and Unity's overloaded ==
            // then reports it as null once it has been destroyed; static-method listeners have no
            // target and are always kept.
            UnityEngine.Object pTarget = aListener.Target as UnityEngine.Object;
            if (!ReferenceEquals(pTarget, null) && pTarget == null)
            {
                arrListeners.Remove(aListener);
                continue;
            }

            aListener(pData);
        }
    }
}
