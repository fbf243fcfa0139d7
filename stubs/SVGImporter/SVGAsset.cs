/*
 * Stand-in for SVGImporter's SVGAsset, an imported SVG document. Load parses the SVG text and
 * measures what it draws: bounds is the box around its visible shapes, strokes included, in SVG
 * pixels times the settings' scale, with y pointing up as in Unity; a document that can't be read
 * draws nothing. No mesh is built.
 */
using System.IO;
using System.Xml;
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject
    {
        public Bounds bounds { get; private set; }

        public static SVGAsset Load(string svgText, SVGImporterSettings settings)
        {
            var asset = CreateInstance<SVGAsset>();
            var document = new XmlDocument { XmlResolver = null };
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            try
            {
                using (var reader = XmlReader.Create(new StringReader(svgText), readerSettings))
                {
                    document.Load(reader);
                }
            }
            catch (XmlException e)
            {
                // A document that can't be read draws nothing: its asset has empty bounds.
                Debug.LogWarning("SVG document can't be read: " + e.Message);
                return asset;
            }

            var area = SVGBoundsReader.Read(document.DocumentElement);
            if (area.width > 0 || area.height > 0)
            {
                var scale = settings.defaultScale;
                asset.bounds = new Bounds(new Vector3(area.center.x, -area.center.y) * scale,
                    new Vector3(area.width, area.height) * scale);
            }
            return asset;
        }
    }
}
