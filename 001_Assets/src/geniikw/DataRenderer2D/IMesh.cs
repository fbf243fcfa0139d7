/*
 * A mesh as a sequence of vertices plus triangle indices into them.
 */
namespace geniikw.DataRenderer2D
{
    public interface IMesh
    {
        System.Collections.Generic.IEnumerable<Vertex> Vertices { get; }
        System.Collections.Generic.IEnumerable<int> Triangles { get; }
    }
}
