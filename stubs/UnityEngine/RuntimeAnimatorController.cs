// Stand-in for Unity's UnityEngine.RuntimeAnimatorController: an Animator's state machine as data. The host fills one
// with JsonUtility.FromJsonOverwrite from JSON of this shape:
//   { "defaultState": "Idle",
//     "states": [ { "name": "Idle", "length": 1, "loop": true },
//                 { "name": "Pressed", "length": 0.1, "next": "Idle",
//                   "events": [ { "time": 0.1, "functionName": "OnPressEnd", "stringParameter": "", "intParameter": 0, "floatParameter": 0 } ] } ],
//     "transitions": [ { "from": "", "to": "Pressed", "trigger": "Press" },
//                      { "from": "Idle", "to": "Blink", "integer": "state", "value": 1 } ] }
// "from" "" is any state (never to the current state itself); a transition needs its trigger set (it is consumed) and/or
// its integer equal to value. "next" is where a finished non-looping state goes ("" = stay at its end).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] string defaultState = "";
        [SerializeField] List<State> states = new List<State>();
        [SerializeField] List<Transition> transitions = new List<Transition>();
        [NonSerialized] List<State> m_built;

        public AnimationClip[] animationClips
        {
            get
            {
                Build();
                AnimationClip[] clips = new AnimationClip[m_built.Count];
                for (int i = 0; i < clips.Length; i++) clips[i] = m_built[i].m_clip;
                return clips;
            }
        }

        void Build()
        {
            if (m_built == states) return;
            foreach (State s in states)
            {
                s.m_hash = Animator.StringToHash(s.name);
                s.m_clip = new AnimationClip { name = s.name, length = s.length };
                List<AnimationEvent> events = new List<AnimationEvent>(s.events);
                events.Sort((a, b) => a.time.CompareTo(b.time));
                s.m_clip.events = events.ToArray();
            }
            foreach (Transition t in transitions)
            {
                t.m_fromHash = Animator.StringToHash(t.from);
                t.m_toHash = Animator.StringToHash(t.to);
                t.m_triggerHash = Animator.StringToHash(t.trigger);
                t.m_integerHash = Animator.StringToHash(t.integer);
            }
            m_built = states;
        }

        internal State FindState(int hash)
        {
            Build();
            return states.Find(s => s.m_hash == hash);
        }

        internal State Default
        {
            get
            {
                Build();
                return string.IsNullOrEmpty(defaultState) ? (states.Count > 0 ? states[0] : null) : FindState(Animator.StringToHash(defaultState));
            }
        }

        internal List<Transition> Transitions { get { Build(); return transitions; } }

        [Serializable]
        public class State
        {
            public string name = "";
            public float length;
            public bool loop;
            public string next = "";
            public List<AnimationEvent> events = new List<AnimationEvent>();
            [NonSerialized] internal int m_hash;
            [NonSerialized] internal AnimationClip m_clip;
        }

        [Serializable]
        public class Transition
        {
            public string from = "";
            public string to = "";
            public string trigger = "";
            public string integer = "";
            public int value;
            [NonSerialized] internal int m_fromHash, m_toHash, m_triggerHash, m_integerHash;
        }
    }
}
