using System;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityUtils.UI
{
    // Hands the clicks on its object on to the subscribers of OnPointerClickEvent. It takes the press
    // on its object too, so that the click comes back to it and not to a parent that handles presses.
    public class PointerEventsDispatcher : RectTransformBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        public event Action<PointerEventData> OnPointerClickEvent;

        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnPointerClickEvent?.Invoke(eventData);
        }
    }
}
