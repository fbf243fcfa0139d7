/*
 * Exposes a Spline as the object's line data.
 */
namespace geniikw.DataRenderer2D
{
    public interface ISpline
    {
        Spline Line { get; }
    }
}
