/*
 * Converts between Unity colors and RRGGBBAA hex strings.
 */
using System.Globalization;
using UnityEngine;

namespace H.Framework.Utils
{
    public static class ColorHex
    {
        public static string ColorToHex(Color color)
        {            
            // Converting to Color32 maps each channel to 0-255. For example, opaque red gives
            // FF0000FF.
            Color32 color32 = color;
            string hex = color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2") + color32.a.ToString("X2");
            return hex;
        }

        public static Color HexToColor(string hex)
        {
            // Null or empty input gives a zero Color. Otherwise a # or 0x prefix is stripped and
            // at least six hex digits are needed. Alpha is read only when exactly eight digits
            // remain, else it stays 255; for example, "#FF8000" gives opaque orange.
            if (string.IsNullOrEmpty(hex)) return new Color();
            hex = hex.Replace("0x", string.Empty);
            hex = hex.Replace("#", string.Empty);

            byte a = 255;
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

            if (hex.Length == 8)
                a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);

            return new Color32(r, g, b, a);
        }
    }
}
