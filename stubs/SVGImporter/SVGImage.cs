/*
 * Stand-in for SVGImporter's SVGImage, the UI graphic that draws an SVGAsset. There is no
 * rendering here: it holds the asset and its colour, and marks itself dirty as a graphic does.
 */
using UnityEngine.UI;

namespace SVGImporter
{
    public class SVGImage : MaskableGraphic
    {
        private SVGAsset _vectorGraphics;

        public SVGAsset vectorGraphics
        {
            get { return _vectorGraphics; }
            set
            {
                if (_vectorGraphics == value) return;
                _vectorGraphics = value;
                SetVerticesDirty();
            }
        }
    }
}
