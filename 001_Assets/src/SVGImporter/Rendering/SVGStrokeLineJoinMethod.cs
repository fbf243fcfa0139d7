/*
 * Stroke joins; Unknown is zero, so an unset value reads as Unknown.
 */
namespace SVGImporter.Rendering
{
	/// <summary>
	/// Stroke line join method.
	/// </summary>
	public enum SVGStrokeLineJoinMethod {
		Unknown = 0,
		Miter,
		MiterClip,
		Round,
		Bevel
	}
}
