/*
 * Exposes polygon settings as a PolygonData value.
 */
namespace geniikw.DataRenderer2D.Polygon
{
    public interface IPolygon
    {
        PolygonData Polygon { get; }
    }
}
