using System.Globalization;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Colour helpers.
    /// </summary>
    public static class ColorExt
    {
        /// <summary>
        /// "3498db" (red, green, blue in hex, no '#') to an opaque colour.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            int r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            int g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            int b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            return new Color(r / 255f, g / 255f, b / 255f, 1f);
        }
    }
}
