// Stand-in for Unity's UnityEngine.AudioSource: keeps what it plays (clip, loop, volume); a non-looping clip stops
// playing once its length of unscaled time has passed. Every clip started is recorded in Engine.PlayedClips.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Mute;
        bool m_playing;
        double m_startedAt;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        public bool isPlaying => m_playing && m_Clip != null && (m_Loop || Time.s_unscaledTime - m_startedAt < m_Clip.length);

        /// <summary>
        /// Only Play starts a clip here; Unity by default also plays on awake.
        /// </summary>
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (m_Clip == null) return;
            m_playing = true;
            m_startedAt = Time.s_unscaledTime;
            Engine.PlayedClips.Add(m_Clip);
        }

        public void Stop() { m_playing = false; }

        internal override void DoDisable() { m_playing = false; }
    }
}
