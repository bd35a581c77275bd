using System;

namespace Norvelix
{
    /// <summary>
    /// A fade to (or by) an alpha.
    /// </summary>
    [Serializable]
    public struct FadeData
    {
        public float m_alpha;
        public TweenData m_tween;

        public FadeData(float alpha, TweenData tween)
        {
            m_alpha = alpha;
            m_tween = tween;
        }
    }
}
