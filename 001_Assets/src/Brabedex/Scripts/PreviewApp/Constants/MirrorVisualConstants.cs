/*
 * Colors for odd and even lines, built from hex RGB integers with ToRGB.
 */
using Telriren.Utils;
using UnityEngine;

namespace Brabedex.Scripts.PreviewApp.Constants {
    public static class MirrorVisualConstants {
        public static readonly Color OddLinesColor =
            0xF5F5F5.ToRGB();

        public static readonly Color EvenLinesColor =
            0xFFFFFF.ToRGB();
    }
}
