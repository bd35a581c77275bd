using System;
using System.Collections.Generic;

namespace Norvelix
{
    /// <summary>
    /// List shortcuts.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Same count and, in order, each item Equals the other's.
        /// </summary>
        public static bool IsEqual<T>(this List<T> list, List<T> other) where T : IEquatable<T>
        {
            if (list.Count != other.Count)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].Equals(other[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
