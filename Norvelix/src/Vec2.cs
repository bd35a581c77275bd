/*
 * A serializable float pair with componentwise addition, so (1,2) + (3,-1) gives (4,1).
 */
using System;

namespace Norvelix
{
    /// <summary>
    /// A plain, saveable pair of floats.
    /// </summary>
    [Serializable]
    public struct Vec2
    {
        public float m_x;
        public float m_y;

        public Vec2(float x, float y)
        {
            m_x = x;
            m_y = y;
        }

        /// <summary>
        /// Both operands are structs passed by value, so neither one changes.
        /// </summary>
        public static Vec2 operator +(Vec2 a, Vec2 b)
        {
            return new Vec2(a.m_x + b.m_x, a.m_y + b.m_y);
        }
    }
}
