/*
 * Part of the SVGImporter stand-in: walks an SVG document as SVGImporter imports it and measures
 * the box around what it draws. It follows groups, nested svg elements and use references,
 * applies transforms and the root's viewBox, and reads rect, circle, ellipse, line, polyline,
 * polygon, path and image; what is only defined (defs, symbols, clip paths, masks, gradients) or
 * hidden, or is neither filled nor stroked, draws nothing. Strokes widen the box by half their
 * width.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using SVGImporter.Document;
using SVGImporter.Rendering;
using UnityEngine;

namespace SVGImporter
{
    public class SVGBoundsReader
    {
        private const int EllipseSteps = 64;
        private const int MaxUseDepth = 16;
        private const float DefaultViewportSize = 100f;
        private static readonly Regex NumberPattern = new Regex(@"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");

        private readonly Dictionary<string, XmlElement> _elementsById = new Dictionary<string, XmlElement>();
        private float _viewportWidth = DefaultViewportSize;
        private float _viewportHeight = DefaultViewportSize;
        private float _minX = float.MaxValue;
        private float _minY = float.MaxValue;
        private float _maxX = float.MinValue;
        private float _maxY = float.MinValue;
        private int _useDepth;

        private SVGBoundsReader(XmlElement root)
        {
            foreach (XmlNode node in root.SelectNodes("//*[@id]"))
            {
                var element = (XmlElement) node;
                _elementsById[element.GetAttribute("id")] = element;
            }
        }

        /// <summary>
        /// The box around what the document draws, in SVG pixels with y pointing down; an empty
        /// rect when it draws nothing.
        /// </summary>
        public static Rect Read(XmlElement root)
        {
            var reader = new SVGBoundsReader(root);
            reader.ReadRoot(root);
            if (reader._minX > reader._maxX) return new Rect();
            return Rect.MinMaxRect(reader._minX, reader._minY, reader._maxX, reader._maxY);
        }

        private void ReadRoot(XmlElement root)
        {
            var attributes = new AttributeList(root);
            var viewBox = ParseNumbers(attributes.GetValue("viewBox"));
            var width = ParseLength(attributes.GetValue("width"), 0);
            var height = ParseLength(attributes.GetValue("height"), 0);
            var matrix = SVGMatrix.identity;
            if (viewBox.Count == 4 && viewBox[2] > 0 && viewBox[3] > 0)
            {
                _viewportWidth = viewBox[2];
                _viewportHeight = viewBox[3];
                if (width > 0 && height > 0)
                {
                    matrix = ViewBoxMatrix(viewBox, width, height, attributes.GetValue("preserveAspectRatio"));
                }
            }
            else if (width > 0 && height > 0)
            {
                _viewportWidth = width;
                _viewportHeight = height;
            }
            var transform = new SVGTransformList(attributes.GetValue("transform")).totalMatrix;
            ReadChildren(root, matrix.Multiply(transform), new SVGPaintable(new SVGPaintable(), attributes));
        }

        // Maps the viewBox into the width and height; unless the aspect ratio isn't preserved, by
        // one scale for both axes, centred (the default xMidYMid meet).
        private static SVGMatrix ViewBoxMatrix(List<float> viewBox, float width, float height, string aspectRatio)
        {
            var scaleX = width / viewBox[2];
            var scaleY = height / viewBox[3];
            // Only none and slice are told apart here; every other preserveAspectRatio value
            // centres the viewBox, whereas SVG also honours the xMin, xMax, yMin and yMax
            // alignments.
            if (aspectRatio == null || aspectRatio.Trim() != "none")
            {
                var scale = aspectRatio != null && aspectRatio.Contains("slice") ? Math.Max(scaleX, scaleY) : Math.Min(scaleX, scaleY);
                scaleX = scaleY = scale;
            }
            var offsetX = (width - viewBox[2] * scaleX) / 2 - viewBox[0] * scaleX;
            var offsetY = (height - viewBox[3] * scaleY) / 2 - viewBox[1] * scaleY;
            return new SVGMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);
        }

        private void ReadChildren(XmlElement parent, SVGMatrix matrix, SVGPaintable paintable)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement element)
                {
                    ReadElement(element, matrix, paintable);
                }
            }
        }

        private void ReadElement(XmlElement element, SVGMatrix parentMatrix, SVGPaintable parentPaintable)
        {
            var attributes = new AttributeList(element);
            var paintable = new SVGPaintable(parentPaintable, attributes);
            if (!paintable.isVisible) return;
            var matrix = parentMatrix.Multiply(new SVGTransformList(attributes.GetValue("transform")).totalMatrix);

            // Elements not named here, such as text, add nothing to the box, though SVG draws
            // text.
            switch (element.LocalName)
            {
                case "g":
                case "a":
                case "switch":
                    ReadChildren(element, matrix, paintable);
                    break;
                case "svg":
                    // A nested svg only shifts its children by its x and y; its own viewBox, width
                    // and height are not applied and nothing is clipped, unlike SVG, which fits
                    // and clips the content to that viewport.
                    ReadChildren(element, matrix.Multiply(Translation(attributes)), paintable);
                    break;
                case "use":
                    ReadUse(attributes, matrix, paintable);
                    break;
                case "rect":
                case "image":
                {
                    var x = X(attributes, "x");
                    var y = Y(attributes, "y");
                    var width = X(attributes, "width");
                    var height = Y(attributes, "height");
                    if (width <= 0 || height <= 0) break;
                    var corners = new[] { new Vector2(x, y), new Vector2(x + width, y), new Vector2(x + width, y + height), new Vector2(x, y + height) };
                    AddShape(corners, matrix, element.LocalName == "image" ? new SVGPaintable() : paintable);
                    break;
                }
                case "circle":
                {
                    var radius = ParseLength(attributes.GetValue("r"), (float) Math.Sqrt((_viewportWidth * _viewportWidth + _viewportHeight * _viewportHeight) / 2));
                    AddEllipse(X(attributes, "cx"), Y(attributes, "cy"), radius, radius, matrix, paintable);
                    break;
                }
                case "ellipse":
                    AddEllipse(X(attributes, "cx"), Y(attributes, "cy"), X(attributes, "rx"), Y(attributes, "ry"), matrix, paintable);
                    break;
                case "line":
                    // A line has no inside to fill.
                    if (!paintable.isStroke) break;
                    AddShape(new[] { new Vector2(X(attributes, "x1"), Y(attributes, "y1")), new Vector2(X(attributes, "x2"), Y(attributes, "y2")) }, matrix, paintable);
                    break;
                case "polyline":
                case "polygon":
                {
                    var numbers = ParseNumbers(attributes.GetValue("points"));
                    var points = new Vector2[numbers.Count / 2];
                    for (var i = 0; i < points.Length; i++)
                    {
                        points[i] = new Vector2(numbers[2 * i], numbers[2 * i + 1]);
                    }
                    AddShape(points, matrix, paintable);
                    break;
                }
                case "path":
                    foreach (var contour in SVGPathData.Parse(attributes.GetValue("d")))
                    {
                        AddShape(contour.points, matrix, paintable);
                    }
                    break;
            }
        }

        private void ReadUse(AttributeList attributes, SVGMatrix matrix, SVGPaintable paintable)
        {
            var reference = attributes.GetValue("href");
            if (reference == null || !reference.StartsWith("#") || _useDepth >= MaxUseDepth) return;
            if (!_elementsById.TryGetValue(reference.Substring(1), out var target)) return;

            _useDepth++;
            var placed = matrix.Multiply(Translation(attributes));
            if (target.LocalName == "symbol")
            {
                // A symbol's own viewBox and the width and height of the use are not applied here,
                // whereas SVG fits the symbol's content into that viewport.
                ReadChildren(target, placed, new SVGPaintable(paintable, new AttributeList(target)));
            }
            else
            {
                ReadElement(target, placed, paintable);
            }
            _useDepth--;
        }

        private SVGMatrix Translation(AttributeList attributes)
        {
            return new SVGMatrix(1, 0, 0, 1, X(attributes, "x"), Y(attributes, "y"));
        }

        private void AddEllipse(float centerX, float centerY, float radiusX, float radiusY, SVGMatrix matrix, SVGPaintable paintable)
        {
            if (radiusX <= 0 || radiusY <= 0) return;
            var points = new Vector2[EllipseSteps];
            for (var i = 0; i < EllipseSteps; i++)
            {
                var angle = 2 * Math.PI * i / EllipseSteps;
                points[i] = new Vector2(centerX + radiusX * (float) Math.Cos(angle), centerY + radiusY * (float) Math.Sin(angle));
            }
            AddShape(points, matrix, paintable);
        }

        private void AddShape(Vector2[] points, SVGMatrix matrix, SVGPaintable paintable)
        {
            if (!paintable.isFill && !paintable.isStroke) return;
            // A stroke adds only half its width here, whereas in SVG miter joins and square caps
            // can reach further out than that.
            var margin = paintable.isStroke ? paintable.strokeWidth / 2 * matrix.scale : 0;
            foreach (var point in points)
            {
                var position = matrix.Transform(point);
                _minX = Math.Min(_minX, position.x - margin);
                _minY = Math.Min(_minY, position.y - margin);
                _maxX = Math.Max(_maxX, position.x + margin);
                _maxY = Math.Max(_maxY, position.y + margin);
            }
        }

        private float X(AttributeList attributes, string name) => ParseLength(attributes.GetValue(name), _viewportWidth);

        private float Y(AttributeList attributes, string name) => ParseLength(attributes.GetValue(name), _viewportHeight);

        /// <summary>
        /// A length in pixels: absolute units at 96 pixels an inch, percents of the reference.
        /// </summary>
        private static float ParseLength(string value, float reference)
        {
            if (value == null) return 0;
            var match = NumberPattern.Match(value);
            if (!match.Success) return 0;
            var number = float.Parse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            switch (value.Substring(match.Index + match.Length).Trim())
            {
                case "%": return number * reference / 100;
                case "pt": return number * 96 / 72;
                case "pc": return number * 16;
                case "mm": return number * 96 / 25.4f;
                case "cm": return number * 96 / 2.54f;
                case "in": return number * 96;
                // em and ex are fixed here at 16 and 8 pixels, not taken from the font size as in
                // SVG.
                case "em": return number * 16;
                case "ex": return number * 8;
                default: return number;
            }
        }

        private static List<float> ParseNumbers(string value)
        {
            var numbers = new List<float>();
            if (value == null) return numbers;
            foreach (Match match in NumberPattern.Matches(value))
            {
                numbers.Add(float.Parse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture));
            }
            return numbers;
        }
    }
}
