/*
 * SVG color kind in a ushort; Unknown is zero, so it is the default.
 */
namespace SVGImporter.Utils
{
	/// <summary>
	/// Color type for SVG.
	/// </summary>
	public enum SVGColorType : ushort {
		Unknown = 0,
		RGB,
		Current,
		None
	}
}
