/*
 * Serializable slot description: group, index within that group, anchored position, Euler rotation
 * and parent. Units exchange these values, so a swap can move a unit into another parent.
 */
using System;
using UnityEngine;

namespace Norvelix
{
    [Serializable]
    public struct UnorderedSwapUnitData
    {
        public int m_group;
        public int m_idx;
        public Vector2 m_pos;
        public Vector3 m_rotation;
        /// <summary>
        /// Carried with the slot so that a swapped unit moves under the other unit's parent.
        /// </summary>
        public Transform m_parent;

        public UnorderedSwapUnitData(int grp, int idx, Vector2 pos, Vector3 rot, Transform parent)
        {
            m_group = grp;
            m_idx = idx;
            m_pos = pos;
            m_rotation = rot;
            m_parent = parent;
        }

    }
}
