// Stand-in for Unity's UnityEngine.Coroutine: a running routine of a MonoBehaviour, resumed by the frame loop according to what it yielded.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { None, Frame, Seconds, Realtime, EndOfFrame, Coroutine }

        static readonly List<Coroutine> s_running = new List<Coroutine>();

        readonly MonoBehaviour m_owner;
        readonly IEnumerator m_routine;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        readonly List<Coroutine> m_waiters = new List<Coroutine>();
        bool m_done;
        Wait m_wait;
        int m_waitFrame;
        double m_until;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            s_running.Add(c);
            c.Run();
            return c;
        }

        // Runs the routine until its next yield (nested IEnumerators run in place).
        void Run()
        {
            m_wait = Wait.None;
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Lifecycle.Report(e); Finish(); return; }
                if (m_done) return;
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                m_waitFrame = Time.frameCount;
                if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
                if (y is Coroutine other)
                {
                    if (other.m_done) continue;
                    m_wait = Wait.Coroutine;
                    other.m_waiters.Add(this);
                    return;
                }
                if (y is WaitForSeconds ws) { m_wait = Wait.Seconds; m_until = Time.s_time + ws.m_Seconds; return; }
                if (y is WaitForSecondsRealtime wr) { m_wait = Wait.Realtime; m_until = Time.s_unscaledTime + wr.waitTime; return; }
                if (y is WaitForEndOfFrame) { m_wait = Wait.EndOfFrame; return; }
                // Any other yielded value, null included, makes the routine wait until after
                // Update in a later frame; in Unity, WaitForFixedUpdate instead waits for the next
                // fixed update.
                m_wait = Wait.Frame;
                return;
            }
        }

        void Finish()
        {
            if (m_done) return;
            m_done = true;
            s_running.Remove(this);
            foreach (Coroutine w in m_waiters.ToArray())
                if (!w.m_done && w.m_wait == Wait.Coroutine) w.Run();
            m_waiters.Clear();
        }

        internal void Stop()
        {
            if (m_done) return;
            m_done = true;
            s_running.Remove(this);
            m_waiters.Clear();
        }

        internal static void StopRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_running.ToArray())
                if (c.m_owner == (object)owner && c.m_routine == routine) c.Stop();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running.ToArray())
                if (c.m_owner == (object)owner) c.Stop();
        }

        // Frame phase after Update: routines that yielded null in an earlier frame, or whose wait time is over.
        internal static void ResumeAfterUpdate()
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_done || c.m_waitFrame >= Time.frameCount) continue;
                bool due = c.m_wait == Wait.Frame
                    || (c.m_wait == Wait.Seconds && Time.s_time >= c.m_until)
                    || (c.m_wait == Wait.Realtime && Time.s_unscaledTime >= c.m_until);
                if (due) c.Run();
            }
        }

        // Frame phase at the end of the frame: routines that yielded WaitForEndOfFrame before this phase began.
        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine c in s_running.FindAll(x => x.m_wait == Wait.EndOfFrame))
                if (!c.m_done && c.m_wait == Wait.EndOfFrame) c.Run();
        }

        internal static void Clear() => s_running.Clear();
    }
}
