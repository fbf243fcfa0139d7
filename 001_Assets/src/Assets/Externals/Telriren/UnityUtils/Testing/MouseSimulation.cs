using System.Collections.Generic;
using Assets.Telriren.UnityUtils.UnityConstants;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Externals.Telriren.UnityUtils.Testing
{
    // The mouse of the tests: moves the cursor, holds the buttons, and sends the pointer events through
    // ExecuteEvents in the order the event system's input module sends them (enter and exit, down, potential
    // drag, begin drag and drag past the threshold, up, click or drop, end drag).
    public static class MouseSimulation
    {
        private const float DragThreshold = 10f;

        private static GameObject _hovered;

        public static void MoveCursor(Vector2 screenPosition)
        {
            Input.mousePosition = screenPosition;
        }

        // Moves the cursor over an object: the objects it leaves and the ones it comes over are told.
        public static void MoveOver(GameObject target, Vector2 screenPosition)
        {
            MoveCursor(screenPosition);
            Hover(new PointerEventData(EventSystem.current) { position = screenPosition }, target);
        }

        // The front-most object that the event system's raycasters find at a screen position.
        public static GameObject ObjectAt(Vector2 screenPosition)
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return null;
            }
            var results = new List<RaycastResult>();
            eventSystem.RaycastAll(new PointerEventData(eventSystem) { position = screenPosition }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        // What a press at a screen position lands on, as a real pointer's does: the front-most object there,
        // else the object aimed at.
        public static GameObject PressedAt(Vector2 screenPosition, GameObject aimed)
        {
            GameObject front = ObjectAt(screenPosition);
            return front != null ? front : aimed;
        }

        public static PointerEventData Press(GameObject target, Vector2 position, MouseButton button, int clickCount)
        {
            MoveCursor(position);
            Input.SetMouseButton((int)button, true);
            // The pointer lands on the front-most part of the object there, as the event system's raycast finds it.
            GameObject front = ObjectAt(position);
            var raycast = new RaycastResult { gameObject = front != null && front.transform.IsChildOf(target.transform) ? front : target, screenPosition = position };
            var data = new PointerEventData(EventSystem.current)
            {
                pointerId = -1 - (int)button,
                button = (PointerEventData.InputButton)button,
                position = position,
                pressPosition = position,
                pointerCurrentRaycast = raycast,
                pointerPressRaycast = raycast,
                clickCount = clickCount,
                clickTime = Time.unscaledTime,
                eligibleForClick = true
            };
            Hover(data, target);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = pressed != null ? pressed : ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.rawPointerPress = target;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (data.pointerDrag != null)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }
            return data;
        }

        public static void Move(PointerEventData data, Vector2 position, GameObject over)
        {
            MoveCursor(position);
            data.delta = position - data.position;
            data.position = position;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = over, screenPosition = position };
            Hover(data, over);
            if (data.pointerDrag == null)
            {
                return;
            }
            if (!data.dragging && (!data.useDragThreshold
                || (position - data.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.dragging)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
        }

        public static void Release(PointerEventData data, GameObject over)
        {
            MoveCursor(data.position);
            Input.SetMouseButton((int)data.button, false);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            else if (data.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
            }
            if (data.dragging)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.dragging = false;
            data.pointerDrag = null;
            Hover(data, over);
        }

        // Exit for the objects that the pointer leaves, enter for those it comes over, up to the
        // ancestor that both share; over nothing, it leaves them all.
        private static void Hover(PointerEventData data, GameObject target)
        {
            if (target == _hovered)
            {
                return;
            }
            var targetPath = new HashSet<Transform>();
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                targetPath.Add(t);
            }
            Transform common = null;
            if (_hovered != null)
            {
                for (Transform t = _hovered.transform; t != null; t = t.parent)
                {
                    if (targetPath.Contains(t))
                    {
                        common = t;
                        break;
                    }
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                }
            }
            _hovered = target;
            data.pointerEnter = target;
            for (Transform t = target != null ? target.transform : null; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }
    }
}
