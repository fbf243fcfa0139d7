/*
 * Stand-in for Aspose.Imaging's Color, an 8-bit RGBA colour.
 */
namespace Aspose.Imaging
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
    }
}
