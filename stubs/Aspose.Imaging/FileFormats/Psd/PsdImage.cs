/*
 * Stand-in for Aspose.Imaging's PsdImage, a loaded Photoshop document: its layers, bottom first,
 * as the file lists them (group markers included).
 */
using Aspose.Imaging.FileFormats.Psd.Layers;

namespace Aspose.Imaging.FileFormats.Psd
{
    public class PsdImage : Image
    {
        public PsdImage(Layer[] layers)
        {
            Layers = layers;
        }

        public Layer[] Layers { get; }
    }
}
