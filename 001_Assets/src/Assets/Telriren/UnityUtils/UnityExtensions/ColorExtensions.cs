/*
 * Helpers that return new Colors: replacing chosen channels, clamping each to 0..1, or packing
 * four channels into two floats.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class ColorExtensions
    {
        public static Color Change(this Color color, float? r = null, float? g = null, float? b = null, float? alpha = null)
        {
            // A null argument keeps that channel, so Change(alpha: 0.5f) only sets the alpha.
            return new Color(r ?? color.r, g ?? color.g, b ?? color.b, alpha ?? color.a);
        }

        public static Color Clamp(this Color color)
        {
            return new Color(Mathf.Clamp01(color.r), Mathf.Clamp01(color.g), Mathf.Clamp01(color.b), Mathf.Clamp01(color.a));
        }

        // The channels packed two by two (see Vector2Extensions.Pack).
        public static Vector2 Pack(this Color color)
        {
            // r and g go into x, b and a into y.
            return new Vector2(new Vector2(color.r, color.g).Pack(), new Vector2(color.b, color.a).Pack());
        }
    }
}
