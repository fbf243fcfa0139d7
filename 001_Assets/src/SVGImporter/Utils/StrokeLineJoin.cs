/*
 * Stroke joins with lowercase names; miter is zero and the default.
 */
namespace SVGImporter.Utils
{
	/// <summary>
	/// Stroke line join.
	/// </summary>
	public enum StrokeLineJoin{
		miter = 0,
		miterClip,
		round,
		bevel
	}
}
