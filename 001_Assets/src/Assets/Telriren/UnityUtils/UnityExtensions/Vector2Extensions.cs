/*
 * Axis-aware helpers for Vector2 that return new vectors and leave the one passed in unchanged,
 * since Vector2 is a value type. They cover reading and writing one component by Axis,
 * component-wise arithmetic and clamping, distances, rotation, projection, rounding, fuzzy
 * comparison and stepping toward a target. Every Axis overload uses x for Axis.X and y for any
 * other axis. Pack and Unpack fit two 0–1 values into one float and read them back, and two packed
 * floats make a Color.
 */
using System;
using Assets.Telriren.UnityUtils.Geometry;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class Vector2Extensions
    {
        public static float Get(this Vector2 vector, Axis axis)
        {
            return axis == Axis.X ? vector.x : vector.y;
        }

        /// <summary>
        /// A null argument keeps that component, so Set(y: 5) changes only y.
        /// </summary>
        public static Vector2 Set(this Vector2 vector, float? x = null, float? y = null)
        {
            return new Vector2(x ?? vector.x, y ?? vector.y);
        }

        public static Vector2 Set(this Vector2 vector, float value, Axis axis)
        {
            return axis == Axis.X ? new Vector2(value, vector.y) : new Vector2(vector.x, value);
        }

        public static Vector2 Add(this Vector2 vector, float? x = null, float? y = null)
        {
            return new Vector2(vector.x + (x ?? 0), vector.y + (y ?? 0));
        }

        public static Vector2 Add(this Vector2 vector, float value, Axis axis)
        {
            return axis == Axis.X ? vector.Add(x: value) : vector.Add(y: value);
        }

        public static Vector2 Max(this Vector2 a, Vector2 b)
        {
            return Vector2.Max(a, b);
        }

        public static Vector2 Min(this Vector2 a, Vector2 b)
        {
            return Vector2.Min(a, b);
        }

        public static Vector2 Multiply(this Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        /// <summary>
        /// Division is per component, so a zero in b gives infinity or NaN on that axis rather than
        /// an exception.
        /// </summary>
        public static Vector2 Divide(this Vector2 a, Vector2 b)
        {
            return new Vector2(a.x / b.x, a.y / b.y);
        }

        // Each axis kept within the bounds that are given.
        public static Vector2 Clamp(this Vector2 vector, Vector2? min, Vector2? max)
        {
            // Min is applied before max, so on an axis where min is above max the result is max.
            if (min != null)
            {
                vector = Vector2.Max(vector, min.Value);
            }
            if (max != null)
            {
                vector = Vector2.Min(vector, max.Value);
            }
            return vector;
        }

        public static float DistanceTo(this Vector2 a, Vector2 b)
        {
            return (b - a).magnitude;
        }

        /// <summary>
        /// Only the one axis counts: (0, 0) to (3, 4) along X is 3.
        /// </summary>
        public static float DistanceTo(this Vector2 a, Vector2 b, Axis axis)
        {
            return Math.Abs(b.Get(axis) - a.Get(axis));
        }

        /// <summary>
        /// Positive radians turn counterclockwise with y up: (1, 0) by π/2 gives about (0, 1).
        /// </summary>
        public static Vector2 Rotate(this Vector2 vector, float radians)
        {
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);
            return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
        }

        /// <summary>
        /// The angle from the positive x axis, in radians from -π to π: (0, 1) gives π/2.
        /// </summary>
        public static float Atan2(this Vector2 vector)
        {
            return (float)Math.Atan2(vector.y, vector.x);
        }

        public static Vector2 Project(this Vector2 vector, Vector2 direction)
        {
            float sqrMagnitude = direction.sqrMagnitude;
            // A zero direction gives zero instead of dividing by zero. Otherwise (2, 3) onto (1,
            // 0) is (1, 0) · 2 / 1 = (2, 0).
            return sqrMagnitude == 0 ? Vector2.zero : direction * (Vector2.Dot(vector, direction) / sqrMagnitude);
        }

        public static Vector2 Signs(this Vector2 vector)
        {
            // Mathf.Sign returns 1 for zero, so (0, -3) gives (1, -1).
            return new Vector2(Mathf.Sign(vector.x), Mathf.Sign(vector.y));
        }

        public static Vector2 Round(this Vector2 vector)
        {
            // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            return new Vector2((float)Math.Round(vector.x), (float)Math.Round(vector.y));
        }

        public static Vector2 Floor(this Vector2 vector)
        {
            return new Vector2((float)Math.Floor(vector.x), (float)Math.Floor(vector.y));
        }

        public static Vector2 Abs(this Vector2 vector)
        {
            return new Vector2(Math.Abs(vector.x), Math.Abs(vector.y));
        }

        // Two values from 0 to 1 in one float, 12 bits each, as a vertex channel carries them to a shader.
        private const float PackSteps = 4095f;
        /// <summary>
        /// With 4096 as the base, the largest packed value, 4095 · 4096 + 4095 = 16777215, is 2^24
        /// - 1, which a float still holds exactly.
        /// </summary>
        private const float PackBase = PackSteps + 1;

        public static float Pack(this Vector2 vector)
        {
            // (1, 0.5) packs to 4095 · 4096 + round(2047.5) = 16773120 + 2048 = 16775168.
            return (float)Math.Round(vector.x * PackSteps) * PackBase + (float)Math.Round(vector.y * PackSteps);
        }

        public static Vector2 Unpack(this float packed)
        {
            // The whole-number part of packed / 4096 is the x step. 16775168 / 4096 = 4095.5,
            // which floors to 4095.
            var x = (float)Math.Floor(packed / PackBase);
            // The remainder is the y step: 16775168 - 4095 · 4096 = 2048, and 2048 / 4095 ≈ 0.5.
            // The values come back quantized to steps of 1/4095.
            return new Vector2(x / PackSteps, (packed - x * PackBase) / PackSteps);
        }

        /// <summary>
        /// x holds red and green, and y holds blue and alpha, each packed as above.
        /// </summary>
        public static Color Unpack(this Vector2 packed)
        {
            Vector2 rg = packed.x.Unpack();
            Vector2 ba = packed.y.Unpack();
            return new Color(rg.x, rg.y, ba.x, ba.y);
        }

        public static float MaxXY(this Vector2 vector)
        {
            return Math.Max(vector.x, vector.y);
        }

        public static float MinXY(this Vector2 vector)
        {
            return Math.Min(vector.x, vector.y);
        }

        /// <summary>
        /// True only when both x and y pass the float FuzzyEquals with the same epsilon.
        /// </summary>
        public static bool FuzzyEquals(this Vector2 a, Vector2 b, float epsilon = MathExtensions.Epsilon)
        {
            return a.x.FuzzyEquals(b.x, epsilon) && a.y.FuzzyEquals(b.y, epsilon);
        }

        public static bool FuzzyEqualsZero(this Vector2 vector, float epsilon = MathExtensions.Epsilon)
        {
            return vector.x.FuzzyEqualsZero(epsilon) && vector.y.FuzzyEqualsZero(epsilon);
        }

        public static Vector2 StepTo(this Vector2 vector, Vector2 target, float step)
        {
            // Moves in a straight line by at most step and never passes the target.
            return Vector2.MoveTowards(vector, target, step);
        }

        public static Vector2 StepTo(this Vector2 vector, Vector2 target, Vector2 steps)
        {
            // Each axis moves by its own step through the float StepTo, so the two axes can reach
            // the target on different calls.
            return new Vector2(vector.x.StepTo(target.x, steps.x), vector.y.StepTo(target.y, steps.y));
        }

        public static Vector2 StepTo(this Vector2 vector, float target, Axis axis, float step)
        {
            return axis == Axis.X
                ? new Vector2(vector.x.StepTo(target, step), vector.y)
                : new Vector2(vector.x, vector.y.StepTo(target, step));
        }

        public static Vector2 StepToZero(this Vector2 vector, float step)
        {
            return vector.StepTo(Vector2.zero, step);
        }

        public static Vector2 StepToZero(this Vector2 vector, Vector2 steps)
        {
            return vector.StepTo(Vector2.zero, steps);
        }
    }
}
