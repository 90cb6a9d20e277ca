// Stand-in for Unity's UnityEngine.AudioClip: a named sound with a length (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] float m_Length;

        AudioClip() { }

        public float length => m_Length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }
}
