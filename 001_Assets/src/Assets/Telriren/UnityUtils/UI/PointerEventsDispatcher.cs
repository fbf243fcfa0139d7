using System;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityUtils.UI
{
    // Hands the clicks on its object on to the subscribers of OnPointerClickEvent.
    public class PointerEventsDispatcher : RectTransformBehaviour, IPointerClickHandler
    {
        public event Action<PointerEventData> OnPointerClickEvent;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnPointerClickEvent?.Invoke(eventData);
        }
    }
}
