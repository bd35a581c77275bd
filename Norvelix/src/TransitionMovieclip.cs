/*
 * Plays a frame animation on a UI Image in which each entry shows a sprite for its duration,
 * optionally with its own position and size. Play resets the counters. Update then runs once per
 * frame: it waits out m_delay, steps through frames by m_clipStep, and on passing either end asks
 * CheckShouldLoop whether to stop, restart at frame 0 or reverse through CheckPingpong.
 * FastForward shows the last frame and stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Norvelix
{
    /// <summary>
    /// A zero m_pos keeps the image where it is, and a zero m_size uses the sprite's native size.
    /// </summary>
    [System.Serializable]
    public class MovieclipData
    {
        public Sprite m_sprite;
        public float m_duration;
        public Vector2 m_pos;
        public Vector2 m_size;
    }

    public class TransitionMovieclip : MonoBehaviour, ITransition 
    {
        public string m_transitionId;
        public Image m_image;
        public List<MovieclipData> m_clips = new List<MovieclipData>();

        /// <summary>
        /// 0 plays once, -1 loops forever, a positive value is the number of extra passes.
        /// </summary>
        public int m_loopCount;
        public float m_delay;
        public bool m_isPingpong;
        /// <summary>
        /// Used only for frames with a zero size; it scales the native size, and a value of 0 or
        /// less leaves the native size as it is.
        /// </summary>
        public float m_originSizeMultiplier;

        /// <summary>
        /// +1 steps forward and -1 steps backward; only ping-pong reverses it.
        /// </summary>
        int m_clipStep = 1;
        bool m_isPlaying;
        float m_counter;
        int m_curClip;
        float m_counterDelay;
        /// <summary>
        /// Counts down the extra passes; -1 stays -1 so the animation repeats without end, and a
        /// loop count of 2 gives three passes.
        /// </summary>
        int m_loopsLeft;

        void Reset()
        {
            m_counter = 0f;
            m_curClip = 0;
            m_counterDelay = 0f;
            m_clipStep = 1;
            m_loopsLeft = m_loopCount;
        }

        public string GetTransitionName()
        {
            return m_transitionId;
        }

        public void Play()
        {
            Reset();

            // With a delay the image keeps its previous sprite until Update shows frame 0 once the
            // delay has run out.
            if (m_delay <= 0f)
            {
                SetSprite(0);
            }

            m_isPlaying = true;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }

        public bool IsPlaying()
        {
            return m_isPlaying;
        }

        public void FastForward()
        {
            m_isPlaying = false;
            SetSprite(m_clips.Count - 1);
        }

        private void SetSprite(int idx)
        {
            // Indices past the end are ignored, so an empty clip list leaves the image unchanged.
            if (idx >= m_clips.Count)
                return;
                
            m_image.sprite = m_clips[idx].m_sprite;

            if (m_clips[idx].m_pos != Vector2.zero)
            {
                m_image.rectTransform.anchoredPosition = m_clips[idx].m_pos;
            }

            if (m_clips[idx].m_size != Vector2.zero)
            {
                m_image.rectTransform.SetSize(m_clips[idx].m_size);
            }
            else 
            {
                // The size is reset to the sprite's pixel size before the optional multiplier is
                // applied.
                m_image.SetNativeSize();

                if (m_originSizeMultiplier > 0f)
                {
                    m_image.rectTransform.SetMultiplySize(m_originSizeMultiplier);
                }
            }
        }

        void Update()
        {
            if (!m_isPlaying)
                return;

            if (m_counterDelay < m_delay)
            {
                m_counterDelay += Time.deltaTime;
                return;
            }

            // While on frame 0 its sprite is reapplied each frame, which also shows it on the
            // first frame after the delay.
            if (m_curClip == 0)
            {
                SetSprite(0);
            }

            m_counter += Time.deltaTime;

            // The counter restarts at zero and the overshoot is dropped, so each frame lasts at
            // least its duration plus one frame time.
            if (m_counter > m_clips[m_curClip].m_duration)
            {
                m_counter = 0f;
                m_curClip += m_clipStep;

                // The index runs past the end when stepping forward and below zero when stepping
                // backward in ping-pong.
                if (m_curClip >= m_clips.Count || m_curClip < 0)
                {
                    CheckShouldLoop();
                }
                else 
                {
                    SetSprite(m_curClip);
                }
            }
        }

        void CheckShouldLoop()
        {
            if (m_loopsLeft == 0)
            {
                // Stopping leaves the last frame shown on the image.
                m_isPlaying = false;
            }
            else 
            {
                if (m_loopsLeft == -1)
                {
                    CheckPingpong();
                }
                else if (m_loopsLeft > 0)
                {
                    m_loopsLeft--;
                    CheckPingpong();
                }

                // CheckPingpong has moved the index back into range, so this shows the first frame
                // of the new pass.
                SetSprite(m_curClip);
            }
        }

        void CheckPingpong()
        {
            if (m_isPingpong)
            {
                m_clipStep *= -1;
                // The index is already one step outside the list, so it moves back two steps. With
                // 4 frames, index 4 becomes 2, and later index -1 becomes 1, so the end frames are
                // not shown twice.
                m_curClip += m_clipStep * 2;
            }
            else 
            {
                m_curClip = 0;
            }
        }
    }
}
