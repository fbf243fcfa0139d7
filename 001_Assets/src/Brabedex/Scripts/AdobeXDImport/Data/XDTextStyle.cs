/*
 * The font of an Adobe XD text: the family, the style name (such as "Bold Italic") and the size.
 */
namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDTextStyle
    {
        private const string Bold = "Bold";
        private const string Italic = "Italic";

        public string FontFamily;
        public string FontStyle = string.Empty;
        public float FontSize;

        public bool IsBold => FontStyle.Contains(Bold);

        public bool IsItalic => FontStyle.Contains(Italic);
    }
}
