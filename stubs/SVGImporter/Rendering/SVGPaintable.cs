/*
 * Stand-in for SVGImporter's SVGPaintable, how an SVG element is painted, inherited from its
 * parent: whether it is filled, stroked and shown, and its stroke width. Colours and gradients
 * aren't kept, since nothing is drawn here.
 */
using System.Globalization;
using SVGImporter.Document;

namespace SVGImporter.Rendering
{
    public class SVGPaintable
    {
        private const string None = "none";

        public bool isFill { get; private set; } = true;
        public bool isStroke { get; private set; }
        public float strokeWidth { get; private set; } = 1f;
        public bool isVisible { get; private set; } = true;

        public SVGPaintable()
        {
        }

        public SVGPaintable(SVGPaintable parent, AttributeList attributes)
        {
            isFill = parent.isFill;
            isStroke = parent.isStroke;
            strokeWidth = parent.strokeWidth;
            isVisible = parent.isVisible;

            var fill = attributes.GetValue("fill");
            if (fill != null) isFill = fill.Trim() != None;
            var stroke = attributes.GetValue("stroke");
            if (stroke != null) isStroke = stroke.Trim() != None;
            var width = attributes.GetValue("stroke-width");
            if (width != null && float.TryParse(width.Trim().TrimEnd('p', 'x'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                strokeWidth = value;
            }
            if (attributes.GetValue("display")?.Trim() == None || attributes.GetValue("visibility")?.Trim() == "hidden")
            {
                isVisible = false;
            }
        }
    }
}
