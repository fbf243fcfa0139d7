/*
 * Tessellation options: contour orientation to enforce, output element kind and winding rule, plus
 * an input vertex that pairs a position with user data.
 */
namespace SVGImporter.LibTessDotNet
{
	public enum ContourOrientation
	{
		Original,
		Clockwise,
		CounterClockwise
	}
	public enum ElementType
	{
		Polygons = 0,
		ConnectedPolygons = 1,
		BoundaryContours = 2,
	}
	public enum WindingRule
	{
		EvenOdd = 0,
		NonZero = 1,
		Positive = 2,
		Negative = 3,
		AbsGeqTwo = 4
	}

	public struct ContourVertex
	{
		public Vec3 Position;
		public object Data;
	}
}
