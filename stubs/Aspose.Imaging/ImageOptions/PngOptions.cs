/*
 * Stand-in for Aspose.Imaging's PngOptions, how an image is saved as PNG.
 */
using Aspose.Imaging.FileFormats.Png;

namespace Aspose.Imaging.ImageOptions
{
    public class PngOptions
    {
        public PngColorType ColorType { get; set; } = PngColorType.TruecolorWithAlpha;
    }
}
