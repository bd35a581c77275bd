/*
 * Each has-flag marks whether its paired scale, rotation or movement data is used.
 */
using System;

namespace Norvelix
{
    [Serializable]
    public struct TransitionTransformData
    {
        public bool m_hasScale;
        public ScaleData m_scale;

        public bool m_hasRotation;
        public RotationData m_rotation;

        public bool m_hasMovement;
        public InterpolationData m_movement;
    }

}
