/*
 * Chooses user space or object bounding box units for clip paths.
 */
namespace SVGImporter.Rendering
{
	public enum SVGClipPathUnits {
		UserSpaceOnUse = 0,
		ObjectBoundingBox = 1
	}
}
