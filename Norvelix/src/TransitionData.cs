using System;

namespace Norvelix
{
    /// <summary>
    /// A named transition of an Image; each part plays only when its m_has flag is true.
    /// </summary>
    [Serializable]
    public struct TransitionData
    {
        public string m_transitionId;
        public bool m_hasMovement;
        public InterpolationData m_movement;
        public bool m_hasFade;
        public FadeData m_fade;
        public bool m_hasScale;
        public ScaleData m_scale;
        public bool m_hasRotation;
        public RotationData m_rotation;
        public bool m_hasColor;
        public ColorData m_color;
    }
}
