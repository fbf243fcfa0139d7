/*
 * Lists overflow modes; visible is zero and therefore the default.
 */
namespace SVGImporter.Rendering
{
	public enum SVGOverflow {
		visible = 0,
		hidden,
		scroll,
		auto
	}
}
