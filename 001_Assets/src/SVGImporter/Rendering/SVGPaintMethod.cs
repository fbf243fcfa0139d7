/*
 * Chooses how to paint: solid fill, gradients, path drawing or nothing.
 */
namespace SVGImporter.Rendering
{
	public enum SVGPaintMethod
	{
		SolidFill = 0,
		LinearGradientFill,
		RadialGradientFill,
		ConicalGradientFill,
		PathDraw,
		NoDraw,

	}
}
