/*
 * Vector3 helpers, several of which work in the xy plane and carry z through. The Axis overloads
 * read or write x for Axis.X and y otherwise, and never touch z.
 */
using Assets.Telriren.UnityUtils.Geometry;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class Vector3Extensions
    {
        /// <summary>
        /// Any axis other than X reads y, so z can't be fetched this way.
        /// </summary>
        public static float Get(this Vector3 vector, Axis axis)
        {
            return axis == Axis.X ? vector.x : vector.y;
        }

        public static Vector3 Set(this Vector3 vector, float value, Axis axis)
        {
            return axis == Axis.X ? new Vector3(value, vector.y, vector.z) : new Vector3(vector.x, value, vector.z);
        }

        public static Vector3 Project(this Vector3 vector, Vector3 direction)
        {
            return Vector3.Project(vector, direction);
        }

        /// <summary>
        /// Compares only the chosen axis, so vectors that differ on the other axes still count as
        /// equal.
        /// </summary>
        public static bool FuzzyEquals(this Vector3 a, Vector3 b, Axis axis, float epsilon = MathExtensions.Epsilon)
        {
            return a.Get(axis).FuzzyEquals(b.Get(axis), epsilon);
        }

        public static Vector3 Change(this Vector3 vector, float? x = null, float? y = null, float? z = null)
        {
            return new Vector3(x ?? vector.x, y ?? vector.y, z ?? vector.z);
        }

        /// <summary>
        /// Replaces x and y from the 2D vector and keeps this vector's z.
        /// </summary>
        public static Vector3 ChangeXY(this Vector3 vector, Vector2 xy)
        {
            return new Vector3(xy.x, xy.y, vector.z);
        }

        public static Vector3 Add(this Vector3 vector, float? x = null, float? y = null, float? z = null)
        {
            return new Vector3(vector.x + (x ?? 0), vector.y + (y ?? 0), vector.z + (z ?? 0));
        }

        /// <summary>
        /// The result is a Vector2: z is dropped and only x and y are divided.
        /// </summary>
        public static Vector2 Divide(this Vector3 a, Vector2 b)
        {
            return new Vector2(a.x / b.x, a.y / b.y);
        }

        public static Vector3 Multiply(this Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Signs(this Vector3 vector)
        {
            return new Vector3(Mathf.Sign(vector.x), Mathf.Sign(vector.y), Mathf.Sign(vector.z));
        }

        public static Vector3 StepTo(this Vector3 vector, Vector3 target, float step)
        {
            return Vector3.MoveTowards(vector, target, step);
        }

        /// <summary>
        /// Skips the square root, so compare it against a squared distance: a radius of 3 means
        /// checking against 9.
        /// </summary>
        public static float DistanceToSqr(this Vector3 a, Vector3 b)
        {
            return (b - a).sqrMagnitude;
        }
    }
}
