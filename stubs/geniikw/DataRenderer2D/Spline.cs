/*
 * Stand-in for geniikw.DataRenderer2D's Spline, the data of a drawn bezier line: its points, in
 * the local space of the graphic that draws them, and its options. Points are added at the end and
 * taken off the end.
 */
using System.Collections.Generic;

namespace geniikw.DataRenderer2D
{
    public class Spline
    {
        public LineOption option = new LineOption();

        private readonly List<Point> _points = new List<Point>();

        public int Count => _points.Count;

        public void Push(Point point)
        {
            _points.Add(point);
        }

        public void PushLocalPoint(Point point)
        {
            _points.Add(point);
        }

        public Point Pop()
        {
            var last = _points[_points.Count - 1];
            _points.RemoveAt(_points.Count - 1);
            return last;
        }

        /// <summary>
        /// Two neighbouring points of the line, the ends of one segment, as mesh builders take them.
        /// No mesh is built here.
        /// </summary>
        public struct LinePair
        {
        }

        /// <summary>
        /// A point with its neighbours, where two segments join, as joint builders take it. No mesh
        /// is built here.
        /// </summary>
        public struct Triple
        {
        }
    }
}
