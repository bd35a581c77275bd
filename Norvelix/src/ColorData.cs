using System;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// A colour tween to (or by) a colour.
    /// </summary>
    [Serializable]
    public struct ColorData
    {
        public Color m_color;
        public TweenData m_tween;
    }
}
