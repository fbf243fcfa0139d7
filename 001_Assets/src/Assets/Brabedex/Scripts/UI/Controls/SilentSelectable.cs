/*
 * Selectable that ignores pointer enter, exit, down and up. Each override is empty and does not
 * call the base, so pointer input does not change its visual state.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class SilentSelectable : Selectable
    {
        public override void OnPointerDown(PointerEventData eventData)
        {
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
