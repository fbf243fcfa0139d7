/*
 * Chooses nonzero or even-odd filling, with nonzero as the default.
 */
namespace SVGImporter.Rendering
{
	public enum SVGFillRule {
		NonZero,
		EvenOdd
	}
}
