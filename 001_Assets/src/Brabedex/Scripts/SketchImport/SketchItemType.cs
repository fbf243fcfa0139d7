/*
 * Classifies imported design layers; Unknown is zero, so it is the default value.
 */
namespace Brabedex.Scripts.SketchImport
{
    public enum SketchItemType
    {
        Unknown,
        Artboard,
        Shape,
        ShapePath,
        Group,
        Text,
        SymbolInstance,
        Image
    }
}
