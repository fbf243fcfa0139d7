/*
 * Holds a segment's two fixed end points and computes its midpoint each time it is read.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Geometry
{
    // A line segment from Start to End.
    public struct Segment
    {
        public readonly Vector2 Start;
        public readonly Vector2 End;

        public Segment(Vector2 start, Vector2 end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// From (0,0) to (4,2) the midpoint is (2,1).
        /// </summary>
        public Vector2 Center => (Start + End) / 2;
    }
}
