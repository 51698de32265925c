/*
 * Converts a packed 32-bit RGBA value into a Unity Color.
 */
using UnityEngine;

namespace DrasaRa.Common
{
    public static class ColorUtils
    {
        /// <summary>
        /// Reads 0xRRGGBBAA: 0xFFFFFF00 is transparent white.
        /// </summary>
        public static Color FromHex(uint rgba)
        {
            // Each byte is shifted down, masked and divided by 255; for example, a byte of 0x80
            // becomes about 0.502.
            return new Color(
                ((rgba >> 24) & 0xFF) / 255f,
                ((rgba >> 16) & 0xFF) / 255f,
                ((rgba >> 8) & 0xFF) / 255f,
                (rgba & 0xFF) / 255f);
        }
    }
}
