/*
 * Stand-in for Aspose.Imaging's Font, the font of a PSD text layer.
 */
namespace Aspose.Imaging
{
    public class Font
    {
        public Font(string name, float size, bool bold, bool italic)
        {
            Name = name;
            Size = size;
            Bold = bold;
            Italic = italic;
        }

        public string Name { get; }
        public float Size { get; }
        public bool Bold { get; }
        public bool Italic { get; }
    }
}
