/*
 * Tween timing settings whose shorter constructors fill in defaults: a To tween with an OutQuad
 * ease, zero delay, and a LoopData built from 1.
 */
using System;
using DG.Tweening;

namespace Norvelix
{
    /// <summary>
    /// Timing of one tween: absolute or relative target, ease, duration, delay and loops.
    /// </summary>
    [Serializable]
    public struct TweenData
    {
        public TweenType m_tweenType;
        public Ease m_easeType;
        public float m_duration;
        public float m_delay;
        public LoopData m_loop;

        /// <summary>
        /// Chains to the two-argument form with zero delay, so TweenData(0.5f) gives a duration of
        /// 0.5 and a delay of 0.
        /// </summary>
        public TweenData(float duration) : this(duration, 0f)
        {
        }

        public TweenData(float duration, float delay)
            : this(TweenType.To, Ease.OutQuad, duration, delay, new LoopData(1))
        {
        }

        public TweenData(TweenType tweenType, Ease easeType, float duration, float delay, LoopData loop)
        {
            m_tweenType = tweenType;
            m_easeType = easeType;
            m_duration = duration;
            m_delay = delay;
            m_loop = loop;
        }
    }
}
