/*
 * Reports the allowed scroll axes and scrolls by a wheel offset vector.
 */
using UnityEngine;

namespace Brabedex.Scripts.Movement.Scrolling
{
    public interface IWheelScroller
    {
        bool Horizontal { get; }
        bool Vertical { get; }
        void ScrollByWheel(Vector2 offset);
    }
}
