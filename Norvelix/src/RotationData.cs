using System;

namespace Norvelix
{
    /// <summary>
    /// A z rotation to (or by) an angle in degrees.
    /// </summary>
    [Serializable]
    public struct RotationData
    {
        public float m_rotation;
        public TweenData m_tween;

        public RotationData(float rotation, TweenData tween)
        {
            m_rotation = rotation;
            m_tween = tween;
        }
    }
}
