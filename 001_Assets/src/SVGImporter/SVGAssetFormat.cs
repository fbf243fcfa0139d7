/*
 * Chooses opaque, transparent or uGUI output for an SVG asset.
 */
namespace SVGImporter
{
	public enum SVGAssetFormat {
		Opaque = 0,
		Transparent = 1,
		uGUI = 2
	}
}
