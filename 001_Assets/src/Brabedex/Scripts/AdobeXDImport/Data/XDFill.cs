/*
 * Lists fill kinds for imported shapes: color, linear or radial gradient, image.
 */
namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public enum XDFill
    {
        Color,
        LinearGradientFill,
        RadialGradientFill,
        ImageFill
    }
}
