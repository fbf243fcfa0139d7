/*
 * The image formats the Figma images API renders nodes to.
 */
namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public static class FigmaImageFormat
    {
        public const string PNG = "png";
    }
}
