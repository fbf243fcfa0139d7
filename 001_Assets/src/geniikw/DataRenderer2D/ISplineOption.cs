/*
 * Exposes the LineOption settings for a line.
 */
namespace geniikw.DataRenderer2D
{
    public interface ISplineOption
    {
        LineOption Option { get; }
    }
}
