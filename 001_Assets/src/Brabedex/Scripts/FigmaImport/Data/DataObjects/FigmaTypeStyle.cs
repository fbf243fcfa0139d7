/*
 * The text style of a Figma text node.
 */
// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public class FigmaTypeStyle
    {
        public const string AlignRight = "RIGHT";
        public const string AlignCenter = "CENTER";
        private const int BoldWeight = 700;

        public string fontFamily;
        public float fontWeight = 400;
        public bool italic;
        public float fontSize;
        public string textAlignHorizontal;
        public float lineHeightPx;

        public bool IsBold => fontWeight >= BoldWeight;
    }
}
