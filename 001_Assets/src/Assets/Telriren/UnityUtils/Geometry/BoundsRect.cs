/*
 * Builds a 2D axis-aligned bounding box from points, Rects and RectTransform corners, and returns
 * it as a Rect or as corner points. Every Add grows the shared Min and Max. IsInitialized records
 * whether anything has been added yet, so the first point sets both bounds instead of being merged
 * with the zeros that Clear leaves. Points taken from Vector3 sources lose their z.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Geometry
{
    public class BoundsRect
    {
        /// <summary>
        /// Reused buffer of four, the size GetWorldCorners fills, so adding corners allocates
        /// nothing per call.
        /// </summary>
        private readonly Vector3[] _corners = new Vector3[4];

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Public fields, written directly by the Left, Right, Bottom and Top setters.
        /// </summary>
        public Vector2 Min;
        public Vector2 Max;

        public float Left
        {
            get { return Min.x; }
            set { Min.x = value; }
        }

        public float Right
        {
            get { return Max.x; }
            set { Max.x = value; }
        }

        public float Bottom
        {
            get { return Min.y; }
            set { Min.y = value; }
        }

        public float Top
        {
            get { return Max.y; }
            set { Max.y = value; }
        }

        public Vector2 LeftTop => new Vector2(Left, Top);
        public Vector2 RightTop => new Vector2(Right, Top);
        public Vector2 RightBottom => new Vector2(Right, Bottom);
        public Vector2 LeftBottom => new Vector2(Left, Bottom);

        public void Clear()
        {
            IsInitialized = false;
            Min = Vector2.zero;
            Max = Vector2.zero;
        }

        public void Add(Vector2 point)
        {
            if (IsInitialized)
            {
                // Example: the box (0,0)-(2,2) plus the point (3,-1) becomes (0,-1)-(3,2).
                Min = Vector2.Min(Min, point);
                Max = Vector2.Max(Max, point);
            }
            else
            {
                Min = point;
                Max = point;
                IsInitialized = true;
            }
        }

        public void Add(IEnumerable<Vector3> points)
        {
            foreach (Vector3 point in points)
            {
                Add((Vector2) point);
            }
        }

        public void Add(Rect rect)
        {
            // The min and max corners are enough, because the other two corners lie inside the box
            // they span.
            Add(rect.min);
            Add(rect.max);
        }

        public void AddWorldCorners(RectTransform rectTransform)
        {
            rectTransform.GetWorldCorners(_corners);
            Add(_corners);
        }

        public void AddTransformedCorners(RectTransform rectTransform, Transform target)
        {
            rectTransform.GetWorldCorners(_corners);
            foreach (Vector3 corner in _corners)
            {
                // Each world corner is converted into target's local space, and its local z is
                // dropped.
                Add((Vector2) target.InverseTransformPoint(corner));
            }
        }

        public Rect ToRect()
        {
            // Before any Add this is the zero-size rect at the origin.
            return Rect.MinMaxRect(Min.x, Min.y, Max.x, Max.y);
        }
    }
}
