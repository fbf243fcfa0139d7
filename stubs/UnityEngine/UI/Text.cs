// Stand-in for the Unity engine: UnityEngine.UI.Text, a Graphic showing a string.
// Nothing is laid out: the preferred size is an estimate from the lines' lengths, the font size
// and the line spacing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        // Average glyph width and line height, in font sizes.
        private const float CharacterWidth = 0.5f;
        private const float LineHeight = 1.15f;

        private string _text = string.Empty;
        private Font _font;

        protected Text()
        {
        }

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }

        public int fontSize { get; set; } = 14;

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; }

        public float lineSpacing { get; set; } = 1f;

        public bool alignByGeometry { get; set; }

        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in _text.Split('\n'))
                {
                    longest = Mathf.Max(longest, line.TrimEnd('\r').Length);
                }
                return longest * fontSize * CharacterWidth;
            }
        }

        public virtual float preferredHeight
        {
            get { return _text.Split('\n').Length * fontSize * LineHeight * lineSpacing; }
        }
    }
}
