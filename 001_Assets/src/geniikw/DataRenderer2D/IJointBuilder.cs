/*
 * Builds joint meshes from a Spline.Triple.
 */
namespace geniikw.DataRenderer2D
{
    public interface IJointBuilder
    {
        System.Collections.Generic.IEnumerable<IMesh> Build(Spline.Triple triple);
    }
}
