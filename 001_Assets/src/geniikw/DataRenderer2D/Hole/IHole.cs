/*
 * Exposes hole settings as a HoleInfo value.
 */
namespace geniikw.DataRenderer2D.Hole
{
    public interface IHole
    {
        HoleInfo Hole { get; }
    }
}
