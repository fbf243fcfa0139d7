/*
 * Stroke caps; Unknown is zero, so an unset value reads as Unknown.
 */
namespace SVGImporter.Rendering
{
	/// <summary>
	/// Stroke linecap method.
	/// </summary>
	public enum SVGStrokeLineCapMethod {
		Unknown = 0,
		Butt,
		Round,
		Square
	}
}
