using System.Linq;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Telriren.Utils
{
    public static class Maths
    {
        public static float Max(params float[] values)
        {
            return values.Max();
        }

        public static float Lerp(float from, float to, float ratio)
        {
            return ratio.Lerp(from, to);
        }

        // Where value lies between from (0) and to (1).
        public static float InverseLerp(float value, float from, float to)
        {
            return from != to ? (value - from) / (to - from) : 0f;
        }

        // Keeps value within the bounds that are given.
        public static float Clamp(float value, float? min, float? max)
        {
            if (min.HasValue && value < min.Value)
            {
                return min.Value;
            }
            if (max.HasValue && value > max.Value)
            {
                return max.Value;
            }
            return value;
        }

        // The nearest multiple of step.
        public static float Round(float value, float step)
        {
            return value.Round(step);
        }

        // The nearest point at or below value on the grid of step that passes through origin.
        public static float Floor(float value, float origin, float step)
        {
            return origin + Mathf.Floor((value - origin) / step) * step;
        }

        // The nearest point at or above value on the grid of step that passes through origin.
        public static float Ceil(float value, float origin, float step)
        {
            return origin + Mathf.Ceil((value - origin) / step) * step;
        }

        public static float SimplifyAngleDegrees(float degrees)
        {
            return degrees.SimplifyAngleDegrees();
        }
    }
}
