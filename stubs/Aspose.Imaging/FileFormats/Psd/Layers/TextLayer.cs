/*
 * Stand-in for Aspose.Imaging's PSD TextLayer, a layer of text with its string, font and colour.
 * PsdReader doesn't read text settings, so it makes none: text layers load as their pixels.
 */
namespace Aspose.Imaging.FileFormats.Psd.Layers
{
    public class TextLayer : Layer
    {
        public TextLayer(string displayName, int left, int top, int width, int height, byte opacity, byte[] rgba,
            string text, Font font, Color textColor)
            : base(displayName, left, top, width, height, opacity, rgba)
        {
            Text = text;
            Font = font;
            TextColor = textColor;
        }

        public string Text { get; }
        public Font Font { get; }
        public Color TextColor { get; }
    }
}
