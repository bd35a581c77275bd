using System;

namespace Norvelix
{
    /// <summary>
    /// A scale to (or by) an x/y scale.
    /// </summary>
    [Serializable]
    public struct ScaleData
    {
        public Vec2 m_scale;
        public TweenData m_tween;

        public ScaleData(Vec2 scale, TweenData tween)
        {
            m_scale = scale;
            m_tween = tween;
        }
    }
}
