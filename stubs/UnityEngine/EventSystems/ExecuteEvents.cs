// Stand-in for the Unity engine: UnityEngine.EventSystems.ExecuteEvents.
// Sends an event to the components of a GameObject that implement a handler interface
// (behaviours only while active and enabled), or to the first such object up the hierarchy.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only these event functions exist here; Unity also has ones such as updateSelectedHandler,
    /// moveHandler, submitHandler and cancelHandler.
    /// </summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T result = data as T;
            if (result == null)
            {
                throw new System.ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
            }
            return result;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } =
            (handler, data) => handler.OnPointerEnter(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } =
            (handler, data) => handler.OnPointerExit(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } =
            (handler, data) => handler.OnPointerDown(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } =
            (handler, data) => handler.OnPointerUp(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (handler, data) => handler.OnPointerClick(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } =
            (handler, data) => handler.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } =
            (handler, data) => handler.OnBeginDrag(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IDragHandler> dragHandler { get; } =
            (handler, data) => handler.OnDrag(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IEndDragHandler> endDragHandler { get; } =
            (handler, data) => handler.OnEndDrag(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IDropHandler> dropHandler { get; } =
            (handler, data) => handler.OnDrop(ValidateEventData<PointerEventData>(data));

        public static EventFunction<IScrollHandler> scrollHandler { get; } =
            (handler, data) => handler.OnScroll(ValidateEventData<PointerEventData>(data));

        public static EventFunction<ISelectHandler> selectHandler { get; } =
            (handler, data) => handler.OnSelect(data);

        public static EventFunction<IDeselectHandler> deselectHandler { get; } =
            (handler, data) => handler.OnDeselect(data);

        private static List<T> GetHandlers<T>(GameObject target) where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is T))
                {
                    continue;
                }
                var behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add((T)(IEventSystemHandler)component);
            }
            return handlers;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            List<T> handlers = GetHandlers<T>(target);
            foreach (T handler in handlers)
            {
                // A handler that throws ends this loop, and the exception reaches the caller, so
                // later handlers never run; Unity catches it, logs it and goes on to the next
                // handler.
                functor(handler, eventData);
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return GetHandlers<T>(go).Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }
            Transform current = root.transform;
            while (current != null)
            {
                if (CanHandleEvent<T>(current.gameObject))
                {
                    return current.gameObject;
                }
                current = current.parent;
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction)
            where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }
            Transform current = root.transform;
            while (current != null)
            {
                if (Execute(current.gameObject, eventData, callbackFunction))
                {
                    return current.gameObject;
                }
                current = current.parent;
            }
            return null;
        }
    }
}
