using System;
using System.Collections.Generic;

namespace Norvelix
{
    /// <summary>
    /// A path of points, each reached with its own tween (one tween per point).
    /// </summary>
    [Serializable]
    public struct InterpolationData
    {
        public List<Vec2> m_points;
        public List<TweenData> m_tweens;

        public InterpolationData(Vec2 point, TweenData tween)
        {
            m_points = new List<Vec2> { point };
            m_tweens = new List<TweenData> { tween };
        }
    }
}
