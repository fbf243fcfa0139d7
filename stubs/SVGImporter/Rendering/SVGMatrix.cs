/*
 * Stand-in for SVGImporter's SVGMatrix, an SVG affine transform [a c e; b d f; 0 0 1].
 */
using UnityEngine;

namespace SVGImporter.Rendering
{
    public struct SVGMatrix
    {
        public float a, b, c, d, e, f;

        public SVGMatrix(float a, float b, float c, float d, float e, float f)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.e = e;
            this.f = f;
        }

        public static SVGMatrix identity => new SVGMatrix(1, 0, 0, 1, 0, 0);

        /// <summary>
        /// This transform after the other one: the result maps a point first by other, then by this.
        /// </summary>
        public SVGMatrix Multiply(SVGMatrix other)
        {
            return new SVGMatrix(
                a * other.a + c * other.b,
                b * other.a + d * other.b,
                a * other.c + c * other.d,
                b * other.c + d * other.d,
                a * other.e + c * other.f + e,
                b * other.e + d * other.f + f);
        }

        public Vector2 Transform(Vector2 point)
        {
            return new Vector2(a * point.x + c * point.y + e, b * point.x + d * point.y + f);
        }

        /// <summary>
        /// How much the transform scales lengths, on average over directions.
        /// </summary>
        public float scale => Mathf.Sqrt(Mathf.Abs(a * d - b * c));
    }
}
