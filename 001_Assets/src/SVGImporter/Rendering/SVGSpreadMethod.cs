/*
 * Gradient spread modes in a ushort; Unknown is zero, so it is the default.
 */
namespace SVGImporter.Rendering
{
	public enum SVGSpreadMethod : ushort {
		Unknown = 0,
		Pad,
		Reflect,
		Repeat
	}
}
