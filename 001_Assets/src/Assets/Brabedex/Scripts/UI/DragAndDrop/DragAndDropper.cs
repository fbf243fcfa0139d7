/*
 * A drag and dropper driven by the event system's drag events.
 */
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.DragAndDrop
{
    public abstract class DragAndDropper : DragAndDropperBase, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// The event system's OnDrag already moves the object, so Update must not follow the mouse
        /// as well.
        /// </summary>
        protected override bool FollowsMouse => false;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Starts from the press point, not the current position, so the movement made before
            // the drag began counts.
            StartDrag(eventData.pressPosition);
            Drag(eventData.position);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Drag(eventData.position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // Applies the last pointer position first, since EndDrag stops any further moves.
            Drag(eventData.position);
            EndDrag();
        }
    }
}
