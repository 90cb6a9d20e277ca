// Stand-in for Unity's UnityEngine.Events.UnityEventBase: the persistent (inspector-wired) listeners of an event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;
        public string GetPersistentMethodName(int index) => m_PersistentCalls[index].m_MethodName;
        public Object GetPersistentTarget(int index) => m_PersistentCalls[index].m_Target;

        internal void AddPersistent(Object target, string methodName, object argument)
        {
            m_PersistentCalls.Add(PersistentCall.Make(target, methodName, argument));
        }

        internal void InvokePersistent()
        {
            foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke();
        }
    }
}
