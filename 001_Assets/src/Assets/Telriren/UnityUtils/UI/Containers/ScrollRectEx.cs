/*
 * Tracks whether a drag is in progress: it sets the flag after the base scroll rect handles the
 * drag start and clears it after the drag end.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UI.Containers
{
    // A scroll rect that tells whether it is being dragged.
    public class ScrollRectEx : ScrollRect
    {
        public bool IsDragging { get; private set; }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            IsDragging = true;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            IsDragging = false;
        }
    }
}
