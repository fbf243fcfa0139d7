using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityUtils.UI.Utils
{
    // Hands the clicks on its object on to the first handler among its parents.
    public class ForwardPointerEvents : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (ShouldForwardEvent(eventData) && transform.parent != null)
            {
                ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerClickHandler);
            }
        }

        protected virtual bool ShouldForwardEvent(PointerEventData eventData)
        {
            return !eventData.used;
        }
    }
}
