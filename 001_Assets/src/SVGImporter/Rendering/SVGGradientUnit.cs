/*
 * Gradient coordinate units stored in a ushort: user space or bounding box.
 */
namespace SVGImporter.Rendering
{
	public enum SVGGradientUnit : ushort {
		UserSpaceOnUse = 0,
		ObjectBoundingBox
	}
}
