/*
 * Builds cap meshes for a Spline.LinePair; isEnd selects the end cap.
 */
namespace geniikw.DataRenderer2D
{
    public interface ICapBuilder
    {
        System.Collections.Generic.IEnumerable<IMesh> Build(Spline.LinePair pair, bool isEnd);
    }
}
