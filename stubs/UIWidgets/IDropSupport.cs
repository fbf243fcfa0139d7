// Stands in for the New UI Widgets package (not to be had): IDropSupport<T>, a drop target of a
// DragSupport<T>: it tells whether it takes the dragged data where the pointer is, takes it, or
// is told that the drag has left it or ended elsewhere.
using UnityEngine.EventSystems;

namespace UIWidgets
{
    public interface IDropSupport<T>
    {
        bool CanReceiveDrop(T data, PointerEventData eventData);

        void Drop(T data, PointerEventData eventData);

        void DropCanceled(T data, PointerEventData eventData);
    }
}
