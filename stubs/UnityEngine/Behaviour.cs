// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled; enabling runs OnEnable/OnDisable when its object is active.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;   // Awake has run
        internal bool m_live;     // OnEnable has run and OnDisable has not
        internal bool m_started;  // Start has run

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Lifecycle.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_live;

        // Engine-side reactions to the lifecycle; MonoBehaviour turns them into the script's messages.
        internal virtual void DoAwake() { }
        internal virtual void DoEnable() { }
        internal virtual void DoDisable() { }
        internal virtual void DoDestroy() { }
    }
}
