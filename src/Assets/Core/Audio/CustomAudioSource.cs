/*
 * Fades an AudioSource's volume toward m_targetVolume at m_speedVolume per second on each Update,
 * and stops playback once the volume reaches about zero; Stop cancels any fade.
 */
using UnityEngine;

internal class CustomAudioSource
{

    public AudioSource m_audio;
    public float m_speedVolume;
    public float m_targetVolume = 1.0f;

    //-------------------------------------------------------------------------

    public void Update()
    {
        if (m_speedVolume > Mathf.Epsilon || m_speedVolume < -Mathf.Epsilon)
        {
            float volume = m_audio.volume + m_speedVolume * Time.deltaTime;

            // An overshoot is clamped to the target: volume 0.5, speed -1 and deltaTime 0.6 give
            // -0.1, which is set to a target of 0 and ends the fade.
            if ((m_speedVolume > 0.0f && volume >= m_targetVolume) || (m_speedVolume < 0.0f && volume <= m_targetVolume))
            {
                volume = m_targetVolume;
                m_speedVolume = 0.0f;
            }

            m_audio.volume = volume;

            if (volume <= Mathf.Epsilon)
            {
                m_audio.Stop();
            }
        }
    }
	
	
    public void Stop()
    {
        m_audio.Stop();
        m_speedVolume = 0.0f;
    }
}
