/*
 * A dragger that reports its allowed axes and can cancel a drag.
 */
namespace Brabedex.Scripts.Movement.Scrolling
{
    public interface IDragger
    {
        bool Horizontal { get; }
        bool Vertical { get; }
        void CancelDrag();
    }
}
