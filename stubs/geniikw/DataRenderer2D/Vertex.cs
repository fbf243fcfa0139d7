/*
 * Stand-in for geniikw.DataRenderer2D's Vertex, a vertex of a built mesh piece. Nothing builds or
 * reads meshes here, so it holds nothing.
 */
namespace geniikw.DataRenderer2D
{
    public struct Vertex
    {
    }
}
