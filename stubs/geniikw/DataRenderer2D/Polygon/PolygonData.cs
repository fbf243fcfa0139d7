/*
 * Stand-in for geniikw.DataRenderer2D's PolygonData, the settings of a drawn polygon. No polygon
 * is drawn here and nothing reads them, so it holds nothing.
 */
namespace geniikw.DataRenderer2D.Polygon
{
    public struct PolygonData
    {
    }
}
