/*
 * The settings of one Sketch sync, chosen in the import view, and the folder the export is
 * written to.
 */
namespace Brabedex.Scripts.SketchImport
{
    public class SketchContext
    {
        public readonly int ScaleFactor;
        public readonly bool OnlySelectedArtboards;
        public readonly bool RasterizeTexts;
        public readonly bool ResizeArtboards;

        public string Path { get; private set; }

        public SketchContext(int scaleFactor, bool onlySelectedArtboards, bool rasterizeTexts, bool resizeArtboards)
        {
            ScaleFactor = scaleFactor;
            OnlySelectedArtboards = onlySelectedArtboards;
            RasterizeTexts = rasterizeTexts;
            ResizeArtboards = resizeArtboards;
        }

        public void SetPath(string path)
        {
            Path = path;
        }
    }
}
