/*
 * UI colors written as 0xRRGGBB literals and turned into Unity colors by ToRGB, along with a
 * disabled alpha and a line divide length.
 */
using Telriren.Utils;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Constants
{
    public static class GraphicsConstants
    {
        public static readonly Color PanelColor = 0xF7F7F7.ToRGB();
        /// <summary>
        /// This is separate from EffectConstants.DisabledAlpha, which is 0.4, so use the one the
        /// surrounding code uses.
        /// </summary>
        public static readonly float DisabledAlpha = 0.3f;
        public static readonly Color Element = 0x505050.ToRGB();
        public static readonly Color ElementHover = 0x202020.ToRGB();
        public static readonly Color ElementPressed = 0xFFFFFF.ToRGB();
        public static readonly Color ElementSelected = 0x4AB0E2.ToRGB();
        public static readonly Color ElementPlaceholder = 0x979797.ToRGB();
        public static readonly float LineDivideLength = 5f;
    }
}
