/*
 * Stroke caps with lowercase names; butt is zero and the default.
 */
namespace SVGImporter.Utils
{
	/// <summary>
	/// Stroke line cap.
	/// </summary>
	public enum StrokeLineCap{
		butt = 0,
		round,
		square
	}
}
