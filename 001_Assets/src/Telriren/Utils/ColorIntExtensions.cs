using UnityEngine;

namespace Telriren.Utils
{
    public static class ColorIntExtensions
    {
        // An opaque colour from its 0xRRGGBB value.
        public static Color ToRGB(this int rgb)
        {
            return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
        }
    }
}
