/*
 * Lists polygon styles: zigzag plus hole variants with curve, half and center color.
 */
namespace geniikw.DataRenderer2D.Polygon
{
    public enum PolygonType
    {
        ZigZag,
        Hole,
        HoleCurve,
        HoleHalf,
        HoleCenterColor,
        HoleHalfCenterColor,
    }
}
