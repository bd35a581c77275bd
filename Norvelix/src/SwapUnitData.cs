/*
 * Value type holding a slot's index, anchored position and Euler rotation. As a struct it is
 * copied on assignment, so a unit changes its slot only through Swap.
 */
using Debug = UnityEngine.Debug;

using UnityEngine;

namespace Norvelix
{
    public struct SwapUnitData
    {
        public int m_index;
        public Vector2 m_pos;
        public Vector3 m_rotation;

        public SwapUnitData(int index, Vector2 pos, Vector3 rot)
        {
            m_index = index;
            m_pos = pos;
            m_rotation = rot;
        }
    }
}
