using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// A swipe so far: Delta from where it started, and its direction per axis as -1, 0 or +1
    /// (y up). The stronger axis always has a sign; the other has one only on a diagonal.
    /// </summary>
    public class SwipeMovement
    {
        public Vector2 Delta;

        public SwipeMovement(Vector2 delta)
        {
            Delta = delta;
        }

        /// <summary>
        /// 0 when the swipe is mostly horizontal, 1 when mostly vertical.
        /// </summary>
        public int AxisIndex
        {
            get { return Mathf.Abs(Delta.x) >= Mathf.Abs(Delta.y) ? 0 : 1; }
        }

        public int Horizontal
        {
            get { return GetSign(Delta.x, Delta.y, AxisIndex == 0); }
        }

        public int Vertical
        {
            get { return GetSign(Delta.y, Delta.x, AxisIndex == 1); }
        }

        /// <summary>
        /// Horizontal and Vertical, indexed by axis.
        /// </summary>
        public int[] Axis
        {
            get { return new int[] { Horizontal, Vertical }; }
        }

        private static int GetSign(float value, float otherValue, bool isMain)
        {
            if (isMain)
            {
                return value < 0f ? -1 : 1;
            }
            // The weaker axis counts when it is at least half the stronger one.
            if (value == 0f || Mathf.Abs(value) * 2f < Mathf.Abs(otherValue))
            {
                return 0;
            }
            return value < 0f ? -1 : 1;
        }
    }
}
