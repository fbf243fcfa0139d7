/*
 * Stand-in for SVGImporter's SVGImporterSettings, the import settings that SVGAsset.Load takes:
 * the asset format, antialiasing, and the scale from SVG pixels to units.
 */
using UnityEngine;

namespace SVGImporter
{
    public class SVGImporterSettings : ScriptableObject
    {
        public SVGAssetFormat defaultSVGFormat = SVGAssetFormat.Transparent;
        public bool defaultAntialiasing;
        public float defaultScale = 1f;
    }
}
