// Stand-in for Unity's UnityEngine.Events.UnityEvent: Invoke calls the persistent listeners, then those added with AddListener.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public void RemoveAllListeners() => m_calls.Clear();

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in m_calls.ToArray()) a();
        }
    }
}
