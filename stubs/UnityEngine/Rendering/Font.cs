// Stand-in for the Unity engine: UnityEngine.Font and the text enums (FontStyle, TextAnchor).
// No glyphs are rasterized: a font is its names and size; glyph metrics are measured through System.Drawing.
using System.Drawing.Text;
using System.Linq;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
            fontNames = new[] { name };
        }

        public string[] fontNames { get; set; } = new string[0];

        public int fontSize { get; private set; }

        public bool dynamic => true;

        public Material material { get; set; }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return new Font(fontname) { fontSize = size };
        }

        public static string[] GetOSInstalledFontNames()
        {
            using (InstalledFontCollection fonts = new InstalledFontCollection())
            {
                return fonts.Families.Select(f => f.Name).ToArray();
            }
        }

        public void RequestCharactersInTexture(string characters)
        {
        }

        // The glyph's metrics in pixels at the font's size, measured through System.Drawing.
        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            int size = fontSize > 0 ? fontSize : 16;
            using (System.Drawing.FontFamily family = FindFamily())
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                path.AddString(ch.ToString(), family, (int)System.Drawing.FontStyle.Regular, size, System.Drawing.PointF.Empty, System.Drawing.StringFormat.GenericTypographic);
                System.Drawing.RectangleF bounds = path.GetBounds();
                float ascent = size * family.GetCellAscent(System.Drawing.FontStyle.Regular) / family.GetEmHeight(System.Drawing.FontStyle.Regular);
                info = new CharacterInfo
                {
                    minY = Mathf.FloorToInt(ascent - bounds.Bottom),
                    maxY = Mathf.CeilToInt(ascent - bounds.Top)
                };
            }
            // Unity answers false for a character not yet in the font texture, so callers first
            // call RequestCharactersInTexture; here every character answers true, and that call
            // does nothing.
            return true;
        }

        private System.Drawing.FontFamily FindFamily()
        {
            foreach (string fontName in fontNames.Concat(new[] { name }))
            {
                try
                {
                    return new System.Drawing.FontFamily(fontName);
                }
                catch (System.ArgumentException)
                {
                }
            }
            return new System.Drawing.FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif);
        }
    }

    public struct CharacterInfo
    {
        public int minY { get; set; }

        public int maxY { get; set; }

        public int glyphHeight => maxY - minY;
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
