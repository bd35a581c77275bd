using System;

namespace Norvelix
{
    /// <summary>
    /// A rotational punch: strength in degrees and how much it vibrates.
    /// </summary>
    [Serializable]
    public struct ShakeRotationData
    {
        public float m_strength;
        public int m_vibrato;
        public TweenData m_tween;
    }
}
