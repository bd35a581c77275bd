using System;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Plays one clip on the AudioSource of its object a number of times (-1 for ever), with an
    /// optional fade in. The object goes inactive when the sound stops, so an inactive source is free.
    /// </summary>
    public class BaseSound : MonoBehaviour
    {
        private AudioSource m_audioSource;
        private float m_volume = 1.0f;
        private int m_loopCount;
        private Action m_onStop;

        private AudioFadeType m_fadeType = AudioFadeType.NONE;
        private float m_fadeTime;
        private float m_fadeCounter;
        private float m_fadeFrom;
        private Action m_onFadeDone;

        /// <summary>
        /// Fetched on first use, since a pooled source may never have been active for Awake.
        /// </summary>
        AudioSource GetSource()
        {
            if (m_audioSource == null)
            {
                m_audioSource = GetComponent<AudioSource>();
            }
            return m_audioSource;
        }

        /// <summary>
        /// Replaces whatever this source was playing; the replaced sound's onStop is not called.
        /// </summary>
        public void PlaySound(AudioClip clip, int loopCount, bool isFade, float fadeTime, Action onStop)
        {
            gameObject.SetActive(true);
            m_loopCount = loopCount;
            m_onStop = onStop;
            m_onFadeDone = null;
            m_fadeType = isFade ? AudioFadeType.IN : AudioFadeType.NONE;
            m_fadeTime = fadeTime;
            m_fadeCounter = 0.0f;

            AudioSource source = GetSource();
            source.clip = clip;
            source.loop = loopCount == -1;
            source.volume = isFade ? 0.0f : m_volume;
            source.Play();
        }

        public void SetVolume(float volume)
        {
            m_volume = volume;
            if (m_fadeType == AudioFadeType.NONE)
            {
                GetSource().volume = volume;
            }
        }

        public void StopSoundImmediate()
        {
            m_fadeType = AudioFadeType.NONE;
            GetSource().Stop();
            gameObject.SetActive(false);

            Action onStop = m_onStop;
            m_onStop = null;
            if (onStop != null)
            {
                onStop();
            }
        }

        /// <summary>
        /// Fades the volume to zero over duration, stops, then calls onDone.
        /// </summary>
        public void StopFadeSound(float duration, Action onDone)
        {
            m_fadeType = AudioFadeType.OUT;
            m_fadeTime = duration;
            m_fadeCounter = 0.0f;
            m_fadeFrom = GetSource().volume;
            m_onFadeDone = onDone;
        }

        public string GetAudioName()
        {
            AudioClip clip = GetSource().clip;
            return clip != null ? clip.name : string.Empty;
        }

        public bool IsPlaying()
        {
            return GetSource().isPlaying;
        }

        void Update()
        {
            AudioSource source = GetSource();
            if (m_fadeType != AudioFadeType.NONE)
            {
                m_fadeCounter += Time.deltaTime;
                float t = m_fadeTime > 0.0f ? Mathf.Clamp01(m_fadeCounter / m_fadeTime) : 1.0f;
                if (m_fadeType == AudioFadeType.IN)
                {
                    source.volume = m_volume * t;
                    if (t >= 1.0f)
                    {
                        m_fadeType = AudioFadeType.NONE;
                    }
                }
                else
                {
                    source.volume = m_fadeFrom * (1.0f - t);
                    if (t >= 1.0f)
                    {
                        Action onDone = m_onFadeDone;
                        m_onFadeDone = null;
                        StopSoundImmediate();
                        if (onDone != null)
                        {
                            onDone();
                        }
                    }
                    // Fading out ends the sound, so the loop count no longer matters.
                    return;
                }
            }

            // One play of the clip has ended: play it again while plays remain, else stop.
            if (!source.isPlaying)
            {
                if (m_loopCount == -1 || --m_loopCount > 0)
                {
                    source.Play();
                }
                else
                {
                    StopSoundImmediate();
                }
            }
        }
    }
}
