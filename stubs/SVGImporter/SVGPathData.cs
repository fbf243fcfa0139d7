/*
 * Stand-in for SVGImporter's reading of SVG path data (the d attribute): turns the commands
 * M L H V C S Q T A Z, absolute and relative, into contours, dividing curves and arcs into
 * straight pieces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SVGImporter
{
    public class SVGPathData
    {
        /// <summary>
        /// Each curve or arc becomes 16 straight pieces, so a box taken from these points can fall
        /// short of the exact SVG curve where it bulges between two of them.
        /// </summary>
        private const int CurveSteps = 16;

        private readonly string _data;
        private readonly List<SVGPath> _contours = new List<SVGPath>();
        private List<Vector2> _points = new List<Vector2>();
        private int _position;
        private Vector2 _current;
        private Vector2 _start;
        private Vector2 _lastControl;

        private SVGPathData(string data)
        {
            _data = data ?? string.Empty;
        }

        public static List<SVGPath> Parse(string data)
        {
            var reader = new SVGPathData(data);
            try
            {
                reader.ReadCommands();
            }
            catch (FormatException)
            {
                // As SVG renders a path up to its first error, the contours read so far are kept.
                reader.Flush();
            }
            return reader._contours;
        }

        private void ReadCommands()
        {
            var command = '\0';
            var previous = '\0';
            while (true)
            {
                SkipSeparators();
                if (_position >= _data.Length) break;
                var next = _data[_position];
                if (char.IsLetter(next) && next != 'e' && next != 'E')
                {
                    command = next;
                    _position++;
                }
                else if (command == '\0' || char.ToUpperInvariant(command) == 'Z')
                {
                    // Numbers with no command before them: the rest of the data is malformed.
                    break;
                }

                var relative = char.IsLower(command);
                var origin = relative ? _current : Vector2.zero;
                var upper = char.ToUpperInvariant(command);
                switch (upper)
                {
                    case 'M':
                        Flush();
                        _current = origin + ReadPoint();
                        _start = _current;
                        _points.Add(_current);
                        // Further pairs after a moveto are linetos.
                        command = relative ? 'l' : 'L';
                        break;
                    case 'L':
                        LineTo(origin + ReadPoint());
                        break;
                    case 'H':
                        LineTo(new Vector2(origin.x + ReadNumber(), _current.y));
                        break;
                    case 'V':
                        LineTo(new Vector2(_current.x, origin.y + ReadNumber()));
                        break;
                    case 'C':
                    {
                        var control1 = origin + ReadPoint();
                        var control2 = origin + ReadPoint();
                        CubicTo(control1, control2, origin + ReadPoint());
                        break;
                    }
                    case 'S':
                    {
                        var control1 = previous == 'C' || previous == 'S' ? 2 * _current - _lastControl : _current;
                        var control2 = origin + ReadPoint();
                        CubicTo(control1, control2, origin + ReadPoint());
                        break;
                    }
                    case 'Q':
                    {
                        var control = origin + ReadPoint();
                        QuadraticTo(control, origin + ReadPoint());
                        break;
                    }
                    case 'T':
                    {
                        var control = previous == 'Q' || previous == 'T' ? 2 * _current - _lastControl : _current;
                        QuadraticTo(control, origin + ReadPoint());
                        break;
                    }
                    case 'A':
                    {
                        var rx = ReadNumber();
                        var ry = ReadNumber();
                        var rotation = ReadNumber();
                        var largeArc = ReadFlag();
                        var sweep = ReadFlag();
                        ArcTo(rx, ry, rotation, largeArc, sweep, origin + ReadPoint());
                        break;
                    }
                    case 'Z':
                        _points.Add(_start);
                        Flush();
                        _current = _start;
                        _points.Add(_start);
                        break;
                    default:
                        // An unknown command: the rest of the data can't be read.
                        Flush();
                        return;
                }
                previous = upper;
            }
            Flush();
        }

        private void Flush()
        {
            if (_points.Count > 1)
            {
                _contours.Add(new SVGPath(_points.ToArray()));
            }
            _points = new List<Vector2>();
        }

        private void LineTo(Vector2 point)
        {
            if (_points.Count == 0) _points.Add(_current);
            _points.Add(point);
            _current = point;
        }

        private void CubicTo(Vector2 control1, Vector2 control2, Vector2 end)
        {
            var start = _current;
            for (var step = 1; step <= CurveSteps; step++)
            {
                var t = step / (float) CurveSteps;
                var u = 1 - t;
                LineTo(u * u * u * start + 3 * u * u * t * control1 + 3 * u * t * t * control2 + t * t * t * end);
            }
            _lastControl = control2;
        }

        private void QuadraticTo(Vector2 control, Vector2 end)
        {
            var start = _current;
            for (var step = 1; step <= CurveSteps; step++)
            {
                var t = step / (float) CurveSteps;
                var u = 1 - t;
                LineTo(u * u * start + 2 * u * t * control + t * t * end);
            }
            _lastControl = control;
        }

        // The endpoint to centre conversion of the SVG specification's implementation notes.
        private void ArcTo(float rx, float ry, float rotation, bool largeArc, bool sweep, Vector2 end)
        {
            var start = _current;
            rx = Math.Abs(rx);
            ry = Math.Abs(ry);
            if (rx == 0 || ry == 0 || start == end)
            {
                LineTo(end);
                return;
            }

            var phi = rotation * Math.PI / 180;
            double cos = Math.Cos(phi), sin = Math.Sin(phi);
            double dx = (start.x - end.x) / 2.0, dy = (start.y - end.y) / 2.0;
            var x1 = cos * dx + sin * dy;
            var y1 = -sin * dx + cos * dy;
            double rx2 = rx * rx, ry2 = ry * ry;
            var lambda = x1 * x1 / rx2 + y1 * y1 / ry2;
            if (lambda > 1)
            {
                var grow = Math.Sqrt(lambda);
                rx = (float) (rx * grow);
                ry = (float) (ry * grow);
                rx2 = rx * rx;
                ry2 = ry * ry;
            }

            var numerator = rx2 * ry2 - rx2 * y1 * y1 - ry2 * x1 * x1;
            var denominator = rx2 * y1 * y1 + ry2 * x1 * x1;
            var coefficient = (largeArc != sweep ? 1 : -1) * Math.Sqrt(Math.Max(0, numerator / denominator));
            var centerX1 = coefficient * rx * y1 / ry;
            var centerY1 = coefficient * -ry * x1 / rx;
            var centerX = cos * centerX1 - sin * centerY1 + (start.x + end.x) / 2.0;
            var centerY = sin * centerX1 + cos * centerY1 + (start.y + end.y) / 2.0;

            double ux = (x1 - centerX1) / rx, uy = (y1 - centerY1) / ry;
            double vx = (-x1 - centerX1) / rx, vy = (-y1 - centerY1) / ry;
            var theta = Math.Atan2(uy, ux);
            var delta = Math.Atan2(ux * vy - uy * vx, ux * vx + uy * vy);
            if (!sweep && delta > 0) delta -= 2 * Math.PI;
            if (sweep && delta < 0) delta += 2 * Math.PI;

            for (var step = 1; step <= CurveSteps; step++)
            {
                var angle = theta + delta * step / CurveSteps;
                var x = centerX + rx * cos * Math.Cos(angle) - ry * sin * Math.Sin(angle);
                var y = centerY + rx * sin * Math.Cos(angle) + ry * cos * Math.Sin(angle);
                LineTo(step == CurveSteps ? end : new Vector2((float) x, (float) y));
            }
        }

        private void SkipSeparators()
        {
            while (_position < _data.Length && (char.IsWhiteSpace(_data[_position]) || _data[_position] == ','))
            {
                _position++;
            }
        }

        private Vector2 ReadPoint()
        {
            var x = ReadNumber();
            return new Vector2(x, ReadNumber());
        }

        private bool ReadFlag()
        {
            SkipSeparators();
            if (_position >= _data.Length) throw new FormatException("Path data ends inside an arc");
            // Any character other than 1 reads as false and is consumed, whereas SVG takes only 0
            // or 1 as a flag and stops at anything else.
            return _data[_position++] == '1';
        }

        private float ReadNumber()
        {
            SkipSeparators();
            var begin = _position;
            if (_position < _data.Length && (_data[_position] == '-' || _data[_position] == '+')) _position++;
            var seenDot = false;
            while (_position < _data.Length)
            {
                var c = _data[_position];
                if (char.IsDigit(c))
                {
                    _position++;
                }
                else if (c == '.' && !seenDot)
                {
                    seenDot = true;
                    _position++;
                }
                else if ((c == 'e' || c == 'E') && _position > begin)
                {
                    _position++;
                    if (_position < _data.Length && (_data[_position] == '-' || _data[_position] == '+')) _position++;
                }
                else
                {
                    break;
                }
            }
            if (_position == begin) throw new FormatException("Path data has no number at " + begin);
            return float.Parse(_data.Substring(begin, _position - begin), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
