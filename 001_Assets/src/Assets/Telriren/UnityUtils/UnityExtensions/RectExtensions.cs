/*
 * Reads and shapes Unity Rects: values by axis, corner points, growing, moving and clamping,
 * containment, and the gap between two rects along one axis.
 */
using System;
using Assets.Telriren.UnityUtils.Geometry;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class RectExtensions
    {
        public static float Get(this Rect rect, Axis axis)
        {
            // Any axis other than X reads the y side.
            return axis == Axis.X ? rect.x : rect.y;
        }

        public static float GetSize(this Rect rect, Axis axis)
        {
            return axis == Axis.X ? rect.width : rect.height;
        }

        public static Vector2 LeftBottom(this Rect rect)
        {
            return new Vector2(rect.xMin, rect.yMin);
        }

        public static Vector2 LeftTop(this Rect rect)
        {
            return new Vector2(rect.xMin, rect.yMax);
        }

        public static Vector2 RightTop(this Rect rect)
        {
            return new Vector2(rect.xMax, rect.yMax);
        }

        public static Vector2 RightBottom(this Rect rect)
        {
            return new Vector2(rect.xMax, rect.yMin);
        }

        public static Vector2 MiddleTop(this Rect rect)
        {
            return new Vector2(rect.center.x, rect.yMax);
        }

        public static Rect Expand(this Rect rect, float margin)
        {
            // A negative margin shrinks the rect on every side.
            return Rect.MinMaxRect(rect.xMin - margin, rect.yMin - margin, rect.xMax + margin, rect.yMax + margin);
        }

        public static Rect Move(this Rect rect, Vector2 offset)
        {
            return new Rect(rect.position + offset, rect.size);
        }

        public static Vector2 Clamp(this Rect rect, Vector2 point)
        {
            // Each coordinate is clamped on its own, giving the nearest point of the rect to an
            // outside point.
            return new Vector2(Mathf.Clamp(point.x, rect.xMin, rect.xMax), Mathf.Clamp(point.y, rect.yMin, rect.yMax));
        }

        // The coordinate kept within the extent of the rect along the axis.
        public static float Clamp(this Rect rect, float value, Axis axis)
        {
            return Mathf.Clamp(value, rect.min.Get(axis), rect.max.Get(axis));
        }

        public static bool Contains(this Rect rect, Rect other)
        {
            // Shared edges count as contained, so a rect contains itself.
            return other.xMin >= rect.xMin && other.xMax <= rect.xMax && other.yMin >= rect.yMin && other.yMax <= rect.yMax;
        }

        // The gap between the two rects along the axis, zero when they overlap on it.
        public static float DistanceTo(this Rect rect, Rect other, Axis axis)
        {
            // With this rect at x 0..10 and the other at 15..20 the two differences are 5 and -20,
            // so the gap is 5; overlapping spans make both zero or negative.
            float gap = Math.Max(other.min.Get(axis) - rect.max.Get(axis), rect.min.Get(axis) - other.max.Get(axis));
            return Math.Max(0, gap);
        }
    }
}
