/*
 * Builds the mesh pieces for a curve from a Spline.LinePair.
 */
namespace geniikw.DataRenderer2D
{
    public interface IBezierBuilder
    {
        System.Collections.Generic.IEnumerable<IMesh> Build(Spline.LinePair pair);
    }
}
