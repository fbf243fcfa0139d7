/*
 * Stand-in for Aspose.Imaging's Color, an 8-bit RGBA colour.
 */
namespace Aspose.Imaging
{
    public struct Color
    {
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
    }
}
