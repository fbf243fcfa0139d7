using UnityEngine;

namespace Assets.Telriren.UnityUtils.Geometry
{
    public static class VectorUtil
    {
        // The vector of the length in the direction of the angle (radians, counterclockwise from x).
        public static Vector2 ToVector(float length, float angle)
        {
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * length;
        }

        // Where the line through lineStart and lineEnd crosses the segment from segmentStart to
        // segmentEnd; null if it doesn't or if they are parallel.
        public static Vector2? Intersection(Vector2 lineStart, Vector2 lineEnd, Vector2 segmentStart, Vector2 segmentEnd)
        {
            Vector2 line = lineEnd - lineStart;
            Vector2 segment = segmentEnd - segmentStart;
            float denominator = Cross(segment, line);
            if (Mathf.Approximately(denominator, 0))
            {
                return null;
            }

            float position = Cross(lineStart - segmentStart, line) / denominator;
            if (position < 0 || position > 1)
            {
                return null;
            }

            return segmentStart + segment * position;
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }
    }
}
