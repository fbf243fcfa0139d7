/*
 * Stand-in for Aspose.Imaging's Font, the font of a PSD text layer.
 */
namespace Aspose.Imaging
{
    public class Font
    {
        public string Name { get; }
        public float Size { get; }
        public bool Bold { get; }
        public bool Italic { get; }
    }
}
