/*
 * Serializable list of float rotations for a rotation condition.
 */
using System.Collections.Generic;
using System;

namespace Norvelix
{
    [Serializable]
    public struct RotateCondition
    {
        public List<float> m_rotations;
    }
}
