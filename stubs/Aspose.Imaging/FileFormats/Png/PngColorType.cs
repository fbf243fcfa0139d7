/*
 * Stand-in for Aspose.Imaging's PngColorType, the pixel format of a saved PNG (values as in the
 * PNG format).
 */
namespace Aspose.Imaging.FileFormats.Png
{
    public enum PngColorType
    {
        TruecolorWithAlpha = 6
    }
}
