/*
 * Lists left, right, center and justified alignment for imported text.
 */
namespace Brabedex.Scripts.SketchImport
{
    public enum SketchTextAlign
    {
        Left,
        Right,
        Center,
        Justified
    }
}
