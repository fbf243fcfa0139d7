/*
 * Stand-in for geniikw.DataRenderer2D's HoleInfo, the settings of a shape with a hole. No such
 * shape is drawn here and nothing reads them, so it holds nothing.
 */
namespace geniikw.DataRenderer2D.Hole
{
    public struct HoleInfo
    {
    }
}
