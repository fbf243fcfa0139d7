/*
 * Absolute-value helpers called as plain static methods, for Vector2 and for Vector3, that take
 * the absolute value of each component.
 */
using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class VectorTools
    {
        public static Vector2 Abs(Vector2 vector)
        {
            return new Vector2(Math.Abs(vector.x), Math.Abs(vector.y));
        }

        public static Vector3 Abs(Vector3 vector)
        {
            return new Vector3(Math.Abs(vector.x), Math.Abs(vector.y), Math.Abs(vector.z));
        }
    }
}
