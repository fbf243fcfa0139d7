/*
 * Merges weighted per-vertex data into the data for a vertex at a given position.
 */
namespace SVGImporter.LibTessDotNet
{
	public delegate object CombineCallback( Vec3 position, object[] data, float[] weights );
}
