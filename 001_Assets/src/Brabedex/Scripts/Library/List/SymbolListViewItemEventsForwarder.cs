/*
 * Lets a symbol list item sit on top of the list's own pointer handling. Single clicks are always
 * forwarded, and begin-drag, drag and end-drag events go up through the parent objects, so a drag
 * handler higher in the hierarchy still receives them.
 */
using Assets.Telriren.UnityUtils.UI.Utils;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.Library.List
{
    public class SymbolListViewItemEventsForwarder : ForwardPointerEvents, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        protected override bool ShouldForwardEvent(PointerEventData eventData)
        {
            if (eventData.clickCount == 1)
                return true;

            return base.ShouldForwardEvent(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            this.ExecuteParentHierarchy(eventData, ExecuteEvents.beginDragHandler);
        }

        public void OnDrag(PointerEventData eventData)
        {
            this.ExecuteParentHierarchy(eventData, ExecuteEvents.dragHandler);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            this.ExecuteParentHierarchy(eventData, ExecuteEvents.endDragHandler);
        }
    }
}
