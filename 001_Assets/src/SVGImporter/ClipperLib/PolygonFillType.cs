/*
 * Option lists for polygon clipping and offsetting: fill rules, edge direction and side, join
 * style, subject or clip role, and how path ends are closed or capped.
 */
namespace SVGImporter.ClipperLib
{
	public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };

	internal enum Direction { dRightToLeft, dLeftToRight };

	internal enum EdgeSide { esLeft = 0, esRight = 1 };

	public enum JoinType{ jtSquare, jtRound, jtMiter };

	public enum PolyType{ ptSubject, ptClip };

	public enum EndType{ etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };
}
