/*
 * Lists polygon clipping operations: intersection, union, difference and xor.
 */
namespace SVGImporter.ClipperLib
{
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
}
