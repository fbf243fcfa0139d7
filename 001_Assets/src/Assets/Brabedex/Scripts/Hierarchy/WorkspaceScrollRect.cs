/*
 * A ScrollRect whose drag overrides only forward to the base class, so dragging behaves like a
 * standard ScrollRect.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Hierarchy
{
    public class WorkspaceScrollRect:ScrollRect
    {
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
        }
    }
}
