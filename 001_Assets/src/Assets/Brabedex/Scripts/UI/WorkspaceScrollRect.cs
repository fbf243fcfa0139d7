/*
 * A ScrollRect for the workspace that scrolls only when ZoomKeys.IsAnyKey is false. It ignores
 * pointer drags, because all three drag handlers are empty overrides.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI
{
    public class WorkspaceScrollRect : InvertibleScrollRect
    {
        public override void OnScroll(PointerEventData data)
        {
            if (!ControlsConstants.ZoomKeys.IsAnyKey())
            {
                base.OnScroll(data);
            }

            // StopMovement clears any leftover scroll velocity, except when ZoomKeys.IsAnyKeyDown
            // reports a press.
            if (!ControlsConstants.ZoomKeys.IsAnyKeyDown())
            {
                StopMovement();
            }
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
        }

        public override void OnDrag(PointerEventData eventData)
        {
        }
    }
}
