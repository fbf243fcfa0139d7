/*
 * Produces the sequence of meshes to draw.
 */
namespace geniikw.DataRenderer2D
{
    public interface IMeshDrawer
    {
        System.Collections.Generic.IEnumerable<IMesh> Draw();
    }
}
