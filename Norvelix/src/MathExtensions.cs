using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Random picks and angle helpers.
    /// </summary>
    public static class MathExtensions
    {
        /// <summary>
        /// count values from min up to, not including, max; distinct when unique is set.
        /// </summary>
        public static List<int> GetRandomValue(int min, int max, int count, bool unique)
        {
            List<int> values = new List<int>();
            while (values.Count < count)
            {
                int value = Random.Range(min, max);
                if (!unique || !values.Contains(value))
                {
                    values.Add(value);
                }
            }
            return values;
        }

        /// <summary>
        /// The direction of (x, y) in degrees plus the offset, in 0 to 360.
        /// </summary>
        public static float AngleBetween(float x, float y, float offset)
        {
            return ClampAngle(Mathf.Atan2(y, x) * Mathf.Rad2Deg + offset, 0f, 360f);
        }

        /// <summary>
        /// Wraps the angle into min to max, so 10 - 90 gives 280 for 0 to 360.
        /// </summary>
        public static float ClampAngle(float angle, float min, float max)
        {
            float range = max - min;
            float wrapped = (angle - min) % range;
            if (wrapped < 0f)
            {
                wrapped += range;
            }
            return min + wrapped;
        }

        public static float GetNearestPoint(float value, List<float> points)
        {
            float nearest = points[0];
            for (int i = 1; i < points.Count; i++)
            {
                if (Mathf.Abs(points[i] - value) < Mathf.Abs(nearest - value))
                {
                    nearest = points[i];
                }
            }
            return nearest;
        }
    }
}
