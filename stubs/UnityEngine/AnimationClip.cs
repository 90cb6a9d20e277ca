// Stand-in for Unity's UnityEngine.AnimationClip: a named clip with a length and its animation events (one per controller state).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        AnimationEvent[] m_events = new AnimationEvent[0];

        public float length { get; internal set; }
        public AnimationEvent[] events { get => (AnimationEvent[])m_events.Clone(); set => m_events = value ?? new AnimationEvent[0]; }
        internal AnimationEvent[] EventsNoCopy => m_events;
    }
}
