/*
 * Maps a ratio from 0 to 1 onto an eased value from 0 to 1, with 0 and 1 left fixed.
 */
namespace Mokus2D.Effects.Tween.Easing
{
    // Cubic easing of a ratio from 0 to 1.
    public static class Cubic
    {
        public static float EaseOut(float ratio)
        {
            // EaseOut rises fast, then flattens: a ratio of 0.5 gives t = -0.5 and a result of
            // 0.875.
            float t = ratio - 1f;
            return t * t * t + 1f;
        }

        public static float EaseInOut(float ratio)
        {
            if (ratio < 0.5f)
            {
                // The first half gives 4r³, so 0.5 gives 0.5, where it meets the second half.
                return 4f * ratio * ratio * ratio;
            }
            // The second half mirrors the first: 0.75 gives t = -0.5, and -0.125 / 2 + 1 = 0.9375.
            float t = 2f * ratio - 2f;
            return t * t * t / 2f + 1f;
        }
    }
}
