/*
 * Stand-in for SVGImporter's SVGPath, one contour of an SVG shape as a list of points, curves
 * already divided into straight pieces.
 */
using UnityEngine;

namespace SVGImporter
{
    public struct SVGPath
    {
        public Vector2[] points;

        public SVGPath(Vector2[] points)
        {
            this.points = points;
        }
    }
}
