/*
 * Plays one background-music track and a growing pool of sound-effect channels, each a
 * CustomAudioSource wrapping an AudioSource component added to this GameObject. Start creates the
 * music channel and five sound channels. Update ticks every channel and starts a queued music clip
 * once the music channel has no fade rate set. Fades are requested by setting a channel's
 * m_targetVolume and m_speedVolume, and clip volumes are scaled by a shared master volume.
 * PlaySound returns the pool index as a sound id, which StopSound and LoopSound take back, with -1
 * meaning nothing was played.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public void Start()
    {
        // The music channel must exist before Update or any music method runs, since none of them
        // check it for null.
        m_backgroundMusic = AddCustomAudioSource();

        CustomAudioSource soundAudioSource = null;
        // Five channels are made up front; PlaySound adds more only when every one of them is
        // busy.
        for (int i = 0; i < NUM_START_AUDIO_SOURCES; ++i)
        {
            soundAudioSource = AddCustomAudioSource();
            m_listSounds.Add(soundAudioSource);
        }
    }

    private void Update()
    {
        m_backgroundMusic.Update();

        for (int i = 0; i < m_listSounds.Count; ++i)
        {
            m_listSounds[i].Update();
        }

        // A clip queued by ChangeBackgroundMusic waits here while the current track fades out. It
        // starts once m_speedVolume reads exactly zero, and the queue is cleared so that it starts
        // only once.
        if(m_newBackgroundMusicClip != null && m_backgroundMusic.m_speedVolume == 0.0f)
        {
            StartBackgroundMusic(m_newBackgroundMusicClip, m_newBackgroundMusicLoop, m_newBackgroundMusicVolume, m_newBackgroundMusicFadeInTime);
            m_newBackgroundMusicClip = null;
        }
    }

    /// <summary>
    /// Sets every channel to the raw master volume, dropping each clip's own volume factor, and
    /// cancels any fade in progress by zeroing its rate.
    /// </summary>
    public void SetMasterVolume(float volume)
    {
        m_masterVolume = volume;

        //Change background music volume
        m_backgroundMusic.m_audio.volume    = m_masterVolume;
        m_backgroundMusic.m_speedVolume     = 0.0f;

        //Change sounds volume
        for (int i = 0; i < m_listSounds.Count; ++i)
        {
            m_listSounds[i].m_audio.volume = m_masterVolume;
            m_listSounds[i].m_speedVolume = 0.0f;
        }
    }

    /// <summary>
    /// Turning looping off lets the current pass of the clip finish instead of cutting it off; an
    /// id of -1 is ignored.
    /// </summary>
    public void LoopSound(int soundId, bool loop)
    {
        if (soundId == -1) return;

        m_listSounds[soundId].m_audio.loop = loop;
    }

    public void StartBackgroundMusic(AudioClip clip, bool loop = true, float volume = 1.0f, float fadeInTime = 0.0f)
    {
        if (clip == null)
        {
            return;
        }

        if (m_backgroundMusicIsOff)
        {
            return;
        }

        // Asking for the clip that is already playing does nothing, so callers can repeat the
        // request without restarting the track.
        if (object.ReferenceEquals(m_backgroundMusic.m_audio.clip, clip) && m_backgroundMusic.m_audio.isPlaying)
        {
            return;
        }

        // Clearing the queue keeps a pending ChangeBackgroundMusic from replacing this clip when
        // Update next runs.
        m_newBackgroundMusicClip = null;

        m_backgroundMusic.Stop();

        PlayCustomAudioSource(m_backgroundMusic, clip, loop, volume, fadeInTime);
    }

    public void StopBackgroundMusic(float fadeOutTime = 0.0f)
    {
        m_newBackgroundMusicClip = null;

        if (!m_backgroundMusic.m_audio.isPlaying)
        {
            return;
        }

        if (m_backgroundMusic.m_audio.volume <= Mathf.Epsilon)
        {
            m_backgroundMusic.Stop();
        }
        else
        {
            // A fade time of zero or less stops at once rather than dividing by it.
            if (fadeOutTime <= Mathf.Epsilon)
            {
                m_backgroundMusic.Stop();
            }
            else
            {
                m_backgroundMusic.m_targetVolume = 0.0f;
                // The rate is the negative current volume divided by the fade time: a volume of
                // 0.6 with a fade of 3 gives -0.2.
                m_backgroundMusic.m_speedVolume = -1.0f * m_backgroundMusic.m_audio.volume / fadeOutTime;
            }
        }
    }

    /// <summary>
    /// Restarts whatever clip the music channel last held, looping at volume 1. It does nothing if
    /// that clip is null or is still playing.
    /// </summary>
    public void ContinueBackgroundMusic(float fadeInTime = 0.0f)
    {
        StartBackgroundMusic(m_backgroundMusic.m_audio.clip, true, 1.0f, fadeInTime);
    }

    /// <summary>
    ///     This function will change the background music. Stop the current background music and start new background music.
    /// </summary>
    /// <param name="clip">The new background music clip.</param>
    /// <param name="fadeOutTime">Fade time to stop the current background music to start new background music.</param>
    /// <param name="fadeInTime">Fade time to start the new background music.</param>
    /// <param name="loop">Loop the new background music ?</param>
    /// <param name="volume">The new background music volume.</param>
    public void ChangeBackgroundMusic(AudioClip clip, float fadeOutTime = 0.0f, float fadeInTime = 0.0f, bool loop = true, float volume = 1.0f)
    {
        if (clip == null)
        {
            return;
        }

        if (m_backgroundMusicIsOff)
        {
            return;
        }

        if (object.ReferenceEquals(m_backgroundMusic.m_audio.clip, clip) && m_backgroundMusic.m_audio.isPlaying)
        {
            return;
        }

        if (m_backgroundMusic.m_audio.isPlaying)
        {
            // StopBackgroundMusic clears the queue, so the new clip must be stored after this
            // call, not before it.
            StopBackgroundMusic(fadeOutTime);

            m_newBackgroundMusicClip    = clip;
            m_newBackgroundMusicFadeInTime  = fadeInTime;
            m_newBackgroundMusicLoop        = loop;
            m_newBackgroundMusicVolume      = volume;
        }
        else
        {
            StartBackgroundMusic(clip, loop, volume, fadeInTime);
        }
    }

    public int PlaySound(AudioClip clip, bool loop = false, float volume = 1.0f, float fadeInTime = 0.0f)
    {
        if (clip == null)
        {
            return -1;
        }

        if (m_allSoundsAreOff)
        {
            return -1;
        }


        // The first idle channel is reused, so the id is an index into m_listSounds. Once that
        // sound ends, the same index can be handed to another clip.
        for (int i = 0; i < m_listSounds.Count; ++i)
        {
            if (!m_listSounds[i].m_audio.isPlaying)
            {
                PlayCustomAudioSource(m_listSounds[i], clip, loop, volume, fadeInTime);

                return i;
            }
        }

        //If the code makes it to this point then all the available audio sources are playing
        //So we have to add a new audio source to play more sounds
        CustomAudioSource audioAux = AddCustomAudioSource();

        // The list only grows, so ids already handed out remain valid indexes.
        m_listSounds.Add(audioAux);

        PlayCustomAudioSource(m_listSounds[m_listSounds.Count - 1], clip, loop, volume, fadeInTime);

        return (m_listSounds.Count - 1);
    }

    public void StopSound(int soundId, float fadeOutTime = 0.0f)
    {
        if (soundId == -1) return;
        if (!m_listSounds[soundId].m_audio.isPlaying)
        {
            return;
        }

        if (m_listSounds[soundId].m_audio.volume <= Mathf.Epsilon)
        {
            m_listSounds[soundId].Stop();
        }
        else
        {
            if (fadeOutTime <= Mathf.Epsilon)
            {
                m_listSounds[soundId].Stop();
            }
            else
            {
                m_listSounds[soundId].m_targetVolume = 0.0f;
                m_listSounds[soundId].m_speedVolume = -1.0f * m_listSounds[soundId].m_audio.volume / fadeOutTime;
            }
        }
    }

    public void StopAllSounds()
    {
        for (int i = 0; i < m_listSounds.Count; ++i)
        {
            m_listSounds[i].Stop();
        }
    }

    /// <summary>
    /// Stops the sounds that are playing now. Later PlaySound calls return -1 until TurnOnAllSounds
    /// runs.
    /// </summary>
    public void TurnOffAllSounds()
    {
        StopAllSounds();

        m_allSoundsAreOff = true;
    }

    /// <summary>
    /// Only clears the flag; nothing stopped earlier is restarted.
    /// </summary>
    public void TurnOnAllSounds()
    {
        m_allSoundsAreOff = false;
    }

    public void TurnOffBackgroundMusic()
    {
        StopBackgroundMusic(0.0f);

        m_backgroundMusicIsOff = true;
    }

    /// <summary>
    /// Only clears the flag; music must be started again by a later call.
    /// </summary>
    public void TurnOnBackgroundMusic()
    {
        m_backgroundMusicIsOff = false;
    }

    private CustomAudioSource AddCustomAudioSource()
    {
        CustomAudioSource output = new CustomAudioSource();

        output.m_audio = gameObject.AddComponent<AudioSource>();

        return output;
    }

    private void PlayCustomAudioSource(CustomAudioSource audio, AudioClip clip, bool loop, float volume, float fadeInTime)
    {
        audio.m_audio.clip  = clip;
        audio.m_audio.loop  = loop;
        
        // Example with master volume 0.5: a volume of 0.8 with a fade-in of 2 starts silent, with
        // target 0.4 and rate 0.2. With no fade, it plays at 0.4 straight away.
        if (fadeInTime <= Mathf.Epsilon)
        {
            audio.m_audio.volume = volume * m_masterVolume;
            audio.m_speedVolume = 0.0f;
        }
        else
        {
            audio.m_audio.volume = 0.0f;
            audio.m_targetVolume = volume * m_masterVolume;
            audio.m_speedVolume = audio.m_targetVolume / fadeInTime;
        }

        audio.m_audio.Play();
    }

    private const int   NUM_START_AUDIO_SOURCES     = 5;
    private bool        m_backgroundMusicIsOff      = false;
    private bool        m_allSoundsAreOff           = false;

    private CustomAudioSource   m_backgroundMusic   = null;
    private List<CustomAudioSource> m_listSounds    = new List<CustomAudioSource>();

    /// <summary>
    /// Clip waiting for the current music to fade out; null when nothing is queued.
    /// </summary>
    private AudioClip   m_newBackgroundMusicClip    = null;
    private float       m_newBackgroundMusicFadeInTime  = 0.0f;
    private bool        m_newBackgroundMusicLoop        = true;
    private float       m_newBackgroundMusicVolume      = 0.0f;

    /// <summary>
    /// Multiplies each clip's volume in PlayCustomAudioSource.
    /// </summary>
    private float       m_masterVolume                  = 1.0f;
}
