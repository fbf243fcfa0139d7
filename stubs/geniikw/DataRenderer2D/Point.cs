/*
 * Stand-in for geniikw.DataRenderer2D's Point, a point of a bezier line: its position, the offsets
 * of its control handles towards the previous and the next point, and the line's width there.
 */
using UnityEngine;

namespace geniikw.DataRenderer2D
{
    public struct Point
    {
        public Vector3 position;
        public Vector3 previousControlOffset;
        public Vector3 nextControlOffset;
        public float width;
    }
}
