/*
 * Stand-in for SVGImporter's LibTessDotNet Vec3, a tessellator vertex position. Nothing is
 * tessellated or read here, so it holds nothing.
 */
namespace SVGImporter.LibTessDotNet
{
    public struct Vec3
    {
    }
}
