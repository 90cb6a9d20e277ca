// Stand-in for Unity's UnityEngine.Animator: runs a RuntimeAnimatorController's states on game time, takes transitions on
// triggers and integers, and fires the states' animation events on its GameObject's scripts, as Unity's animation events do.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;

        RuntimeAnimatorController.State m_state;
        const double Eps = 1e-5; // an event or end at time t is reached in the frame whose time is within this of t
        double m_time;       // seconds since the state was entered (keeps growing, as normalizedTime does in Unity)
        bool m_fromStart;    // events at exactly m_time are still due (the state was just entered at time 0; a jump to a later time skips them)
        int m_entries;       // counts state changes, to stop firing the old state's events after a change
        readonly HashSet<int> m_triggers = new HashSet<int>();
        readonly Dictionary<int, int> m_integers = new Dictionary<int, int>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { m_Controller = value; if (m_live) Rebind(); }
        }

        internal override void DoEnable() => Rebind();

        // Back to the default state at time 0, parameters cleared.
        public void Rebind()
        {
            m_triggers.Clear();
            m_integers.Clear();
            m_state = null;
            if (m_Controller != null) Enter(m_Controller.Default, 0f);
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_triggers.Add(id);
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => m_triggers.Remove(id);
        public void SetInteger(string name, int value) => m_integers[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_integers[id] = value;

        // Play(name) does not restart a state that is already playing; Play(hash, layer, normalizedTime) jumps there
        // (events up to and including that time are skipped, except time-0 events when entering at 0).
        public void Play(string stateName) => Play(StringToHash(stateName), -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (m_Controller == null) return;
            RuntimeAnimatorController.State s = m_Controller.FindState(stateNameHash);
            if (s == null) { Debug.LogWarning("Animator.Play: state could not be found (" + name + ")"); return; }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (s == m_state) return;
                normalizedTime = 0f;
            }
            Enter(s, normalizedTime * s.length);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_state == null) return default(AnimatorStateInfo);
            return new AnimatorStateInfo(m_state.m_hash, m_state.length, NormalizedTime);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return m_state == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(m_state.m_clip) };
        }

        float NormalizedTime => m_state.length > 0f ? (float)(m_time / m_state.length) : (m_time > 0 ? 1f : 0f);

        // Unity's hash: the CRC-32 of the name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        void Enter(RuntimeAnimatorController.State s, double time)
        {
            m_state = s;
            m_time = time;
            m_fromStart = time <= 0;
            m_entries++;
        }

        // One frame of the state machine (Engine.Step, while the Animator is active and enabled).
        internal void Advance()
        {
            if (m_Controller == null || m_state == null) return;
            TakeTransition();
            int entries = m_entries;
            RuntimeAnimatorController.State s = m_state;
            double from = m_time;
            bool inclusive = m_fromStart;
            m_time += Time.deltaTime;
            m_fromStart = false;
            if (!s.loop || s.length <= 0f)
            {
                if (!FireEvents(s, from, m_time, inclusive, entries)) return;
                if (!s.loop && m_time + Eps >= s.length && !string.IsNullOrEmpty(s.next))
                {
                    RuntimeAnimatorController.State next = m_Controller.FindState(StringToHash(s.next));
                    if (next != null) Enter(next, 0f);
                }
                return;
            }
            for (int pass = 0; pass < 1000; pass++)
            {
                double start = Math.Floor((from + Eps) / s.length) * s.length;
                double end = start + s.length;
                if (m_time + Eps < end) { FireEvents(s, from - start, m_time - start, inclusive, entries); return; }
                if (!FireEvents(s, from - start, s.length, inclusive, entries)) return;
                from = end;
                inclusive = true;
            }
        }

        void TakeTransition()
        {
            foreach (RuntimeAnimatorController.Transition t in m_Controller.Transitions)
            {
                bool any = string.IsNullOrEmpty(t.from);
                if (any ? t.m_toHash == m_state.m_hash : t.m_fromHash != m_state.m_hash) continue;
                bool hasTrigger = !string.IsNullOrEmpty(t.trigger), hasInteger = !string.IsNullOrEmpty(t.integer);
                if (!hasTrigger && !hasInteger) continue;
                if (hasTrigger && !m_triggers.Contains(t.m_triggerHash)) continue;
                if (hasInteger && (!m_integers.TryGetValue(t.m_integerHash, out int v) || v != t.value)) continue;
                RuntimeAnimatorController.State to = m_Controller.FindState(t.m_toHash);
                if (to == null) continue;
                if (hasTrigger) m_triggers.Remove(t.m_triggerHash);
                Enter(to, 0f);
                return;
            }
        }

        // Fires the events in (from, to] ((from, to] plus from itself when inclusive); false once the state has changed.
        bool FireEvents(RuntimeAnimatorController.State s, double from, double to, bool inclusive, int entries)
        {
            foreach (AnimationEvent e in s.m_clip.EventsNoCopy)
            {
                if (e.time > to + Eps) break;
                if (inclusive ? e.time < from - Eps : e.time <= from + Eps) continue;
                Fire(e);
                if (m_entries != entries || !m_live || m_destroyed) return false;
            }
            return true;
        }

        void Fire(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in m_gameObject.m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                Type type = mb.GetType();
                MethodInfo m1 = Lifecycle.FindMethod(type, e.functionName, 1);
                if (m1 != null)
                {
                    Type p = m1.GetParameters()[0].ParameterType;
                    object arg = p == typeof(string) ? e.stringParameter : p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter
                        : p == typeof(AnimationEvent) ? (object)e : null;
                    if (arg != null || !p.IsValueType) { Lifecycle.Call(mb, m1, new[] { arg }); received = true; continue; }
                }
                MethodInfo m0 = Lifecycle.FindMethod(type, e.functionName, 0);
                if (m0 != null) { Lifecycle.Call(mb, m0, null); received = true; }
            }
            if (!received)
                Debug.LogError("'" + name + "' AnimationEvent '" + e.functionName + "' on animation '" + m_state.name + "' has no receiver! Are you missing a component?");
        }
    }
}
