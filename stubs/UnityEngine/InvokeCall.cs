// Internal: the pending MonoBehaviour.Invoke / InvokeRepeating calls, run by the frame loop on scaled game time.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class InvokeCall
    {
        static readonly List<InvokeCall> s_calls = new List<InvokeCall>();

        MonoBehaviour m_owner;
        string m_method;
        double m_due;
        float m_repeat;
        bool m_cancelled;

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_calls.Add(new InvokeCall { m_owner = owner, m_method = method, m_due = Time.s_time + time, m_repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (InvokeCall c in s_calls)
                if (c.m_owner == (object)owner && (method == null || c.m_method == method)) c.m_cancelled = true;
            s_calls.RemoveAll(c => c.m_cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_calls.Exists(c => !c.m_cancelled && c.m_owner == (object)owner && (method == null || c.m_method == method));
        }

        internal static void RunDue()
        {
            foreach (InvokeCall c in s_calls.ToArray())
            {
                if (c.m_cancelled || Time.s_time < c.m_due) continue;
                if (c.m_owner.m_destroyed) { c.m_cancelled = true; continue; }
                // A repeat rate of zero or less runs the call once here. Unity's InvokeRepeating
                // throws for such a rate.
                if (c.m_repeat > 0f) c.m_due += c.m_repeat; else c.m_cancelled = true;
                if (!Lifecycle.SendMessageTo(c.m_owner, c.m_method, null, false))
                    Debug.LogError("Trying to Invoke method: " + c.m_owner.GetType().Name + "." + c.m_method + " couldn't be called.");
            }
            s_calls.RemoveAll(c => c.m_cancelled);
        }

        internal static void Clear() => s_calls.Clear();
    }
}
