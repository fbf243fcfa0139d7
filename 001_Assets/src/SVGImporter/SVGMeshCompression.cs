/*
 * Sets the SVG mesh compression level, from Off at zero up to High.
 */
namespace SVGImporter
{
	public enum SVGMeshCompression{
		Off = 0,
		Low,
		Medium,
		High
	}
}
