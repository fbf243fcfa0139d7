/*
 * Names SVG element kinds with explicit values from zero to twenty-one, so reordering members
 * keeps their numbers.
 */
namespace SVGImporter.Document
{
	public enum SVGNodeName {
		Rect=0,
		Line=1,
		Circle=2,
		Ellipse=3,
		PolyLine=4,
		Polygon=5,
		Path=6,
		SVG=7,
		G=8,
		LinearGradient=9,
		RadialGradient=10,
		ConicalGradient=11,
		Defs=12,
		Title=13,
		Desc=14,
		Stop=15,
		Symbol=16,
		ClipPath=17,
		Mask=18,
		Image=19,
		Use=20,
		Style=21
	}
}
