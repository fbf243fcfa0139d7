using UnityEngine;

namespace Brabedex.Scripts.Containers
{
    /// <summary>
    /// A rectangle's container that moves its content: the bounds its children scroll in, when it
    /// scrolls, and the bounds its content is dragged in.
    /// </summary>
    public interface IScrollContainer
    {
        Rect? ScrollBounds { get; set; }
        Rect DragBounds { get; set; }
    }
}
