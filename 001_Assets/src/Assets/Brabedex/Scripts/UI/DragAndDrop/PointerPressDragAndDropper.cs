/*
 * A drag and dropper that starts dragging when the pointer is pressed on it and follows the mouse
 * until the pointer is released.
 */
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.DragAndDrop
{
    public abstract class PointerPressDragAndDropper : DragAndDropperBase, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            StartDrag(eventData.pressPosition);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            EndDrag();
        }
    }
}
