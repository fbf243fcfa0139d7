/*
 * Float and int helpers written as extensions: sign, clamping, rounding, tolerant comparison,
 * interpolation, stepping toward a target and degree conversions. The fuzzy comparisons share the
 * Epsilon tolerance.
 */
using System;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class MathExtensions
    {
        public const float Epsilon = 0.0001f;

        public static float Abs(this float value)
        {
            return Math.Abs(value);
        }

        public static int Abs(this int value)
        {
            return Math.Abs(value);
        }

        public static int Sign(this float value)
        {
            // Math.Sign returns -1, 0 or 1, and throws for NaN.
            return Math.Sign(value);
        }

        // The sign with zero counted as positive.
        public static float SignNoZero(this float value)
        {
            // NaN also gives 1, as the comparison is false.
            return value < 0 ? -1f : 1f;
        }

        public static float Max(this float a, float b)
        {
            return Math.Max(a, b);
        }

        public static int Max(this int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Min(this float a, float b)
        {
            return Math.Min(a, b);
        }

        public static int Min(this int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Clamp(this float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(this int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float ClampAbs(this float value, float maxAbs)
        {
            return value.Clamp(-maxAbs, maxAbs);
        }

        // The remainder that is never negative.
        public static float ModPositive(this float value, float divisor)
        {
            // C# % keeps the dividend's sign: -1 % 3 is -1, so 3 is added to give 2.
            float result = value % divisor;
            return result < 0 ? result + divisor : result;
        }

        public static bool IsBetween<T>(this T value, T min, T max) where T : IComparable<T>
        {
            // Both bounds count as inside.
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        public static float Round(this float value)
        {
            // Math.Round rounds halves to the even neighbour: 2.5 gives 2, 3.5 gives 4.
            return (float)Math.Round(value);
        }

        public static float Round(this float value, float step)
        {
            // Rounds to the nearest multiple of step: 7.3 with step 0.5 is 14.6 steps, rounded to
            // 15, giving 7.5.
            return (float)Math.Round(value / step) * step;
        }

        public static int Floor(this float value)
        {
            // Rounds toward negative infinity: -1.5 gives -2.
            return (int)Math.Floor(value);
        }

        public static int Ceiling(this float value)
        {
            return (int)Math.Ceiling(value);
        }

        public static bool FuzzyEquals(this float a, float b, float epsilon = Epsilon)
        {
            // The tolerance is inclusive.
            return Math.Abs(a - b) <= epsilon;
        }

        public static bool FuzzyEqualsZero(this float value, float epsilon = Epsilon)
        {
            return Math.Abs(value) <= epsilon;
        }

        public static float Lerp(this float amount, float start, float end)
        {
            // The amount isn't clamped: 0.5 between 10 and 20 gives 15, 2 gives 30.
            return start + (end - start) * amount;
        }

        public static float StepTo(this float value, float target, float step)
        {
            // Lands exactly on the target when within one step, so it never overshoots: 9.5 toward
            // 10 with step 1 gives 10, while 5 gives 6.
            if (Math.Abs(target - value) <= step)
            {
                return target;
            }
            return value + Math.Sign(target - value) * step;
        }

        public static float DegreesToRadians(this float degrees)
        {
            return degrees * (float)Math.PI / 180f;
        }

        public static float RadiansToDegrees(this float radians)
        {
            return radians * 180f / (float)Math.PI;
        }

        public static float SimplifyAngleDegrees(this float degrees)
        {
            // % keeps the sign, so -90 becomes 270 and 720 becomes 0.
            degrees %= 360f;
            return degrees < 0 ? degrees + 360f : degrees;
        }
    }
}
