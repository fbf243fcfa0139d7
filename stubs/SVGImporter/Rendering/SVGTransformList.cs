/*
 * Stand-in for SVGImporter's SVGTransformList, the transforms of an SVG transform attribute
 * (matrix, translate, scale, rotate, skewX, skewY), composed into one matrix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace SVGImporter.Rendering
{
    public class SVGTransformList
    {
        private static readonly Regex TransformPattern = new Regex(@"(matrix|translate|scale|rotate|skewX|skewY)\s*\(([^)]*)\)");
        private static readonly Regex NumberPattern = new Regex(@"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");

        private readonly List<SVGMatrix> _transforms = new List<SVGMatrix>();

        public SVGTransformList(string transform)
        {
            if (string.IsNullOrEmpty(transform)) return;
            foreach (Match match in TransformPattern.Matches(transform))
            {
                var values = new List<float>();
                foreach (Match number in NumberPattern.Matches(match.Groups[2].Value))
                {
                    values.Add(float.Parse(number.Value, CultureInfo.InvariantCulture));
                }
                _transforms.Add(CreateMatrix(match.Groups[1].Value, values));
            }
        }

        /// <summary>
        /// The list's transforms applied right to left, as SVG does.
        /// </summary>
        public SVGMatrix totalMatrix
        {
            get
            {
                var result = SVGMatrix.identity;
                foreach (var transform in _transforms)
                {
                    result = result.Multiply(transform);
                }
                return result;
            }
        }

        private static SVGMatrix CreateMatrix(string name, List<float> values)
        {
            float Value(int index, float fallback) => index < values.Count ? values[index] : fallback;

            switch (name)
            {
                case "matrix":
                    return new SVGMatrix(Value(0, 1), Value(1, 0), Value(2, 0), Value(3, 1), Value(4, 0), Value(5, 0));
                case "translate":
                    return new SVGMatrix(1, 0, 0, 1, Value(0, 0), Value(1, 0));
                case "scale":
                    return new SVGMatrix(Value(0, 1), 0, 0, Value(1, Value(0, 1)), 0, 0);
                case "rotate":
                {
                    var angle = Value(0, 0) * Mathf.Deg2Rad;
                    float cx = Value(1, 0), cy = Value(2, 0);
                    var cos = (float) Math.Cos(angle);
                    var sin = (float) Math.Sin(angle);
                    var rotation = new SVGMatrix(cos, sin, -sin, cos, 0, 0);
                    return new SVGMatrix(1, 0, 0, 1, cx, cy).Multiply(rotation).Multiply(new SVGMatrix(1, 0, 0, 1, -cx, -cy));
                }
                case "skewX":
                    return new SVGMatrix(1, 0, (float) Math.Tan(Value(0, 0) * Mathf.Deg2Rad), 1, 0, 0);
                default:
                    return new SVGMatrix(1, (float) Math.Tan(Value(0, 0) * Mathf.Deg2Rad), 0, 1, 0, 0);
            }
        }
    }
}
