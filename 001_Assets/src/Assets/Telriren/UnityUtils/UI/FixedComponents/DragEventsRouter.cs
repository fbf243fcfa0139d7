/*
 * Lets a nested dragger hand a drag over to its ancestors when the drag runs along an axis the
 * dragger does not move on. At drag start it compares the horizontal and vertical parts of the
 * delta with the dragger's enabled axes. If the drag runs along a disabled axis, it cancels the
 * dragger's own drag and forwards begin, drag and end events to every matching handler on every
 * ancestor. The routing decision lasts until the drag ends. If there is no IDragger on the same
 * object when it is enabled, the component destroys itself.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Movement.Scrolling;
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Telriren.UnityUtils.UI.FixedComponents
{
    public class DragEventsRouter : RectTransformBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        private bool _routeToParent;
        private IDragger _dragger;

        protected override void Awake()
        {
            base.Awake();
            _dragger = GetComponent<IDragger>();
        }

        private void DoForParents<T>(ExecuteEvents.EventFunction<T> action, BaseEventData eventData)
            where T : IEventSystemHandler
        {
            // Walks all the way up the hierarchy and invokes every handler at each level, not only
            // the nearest one.
            Transform parent = transform.parent;
            while (parent != null)
            {
                foreach (Component component in parent.GetComponents<Component>())
                {
                    if (component is T)
                    {
                        // Casting through the interface lets the compiler accept the conversion
                        // from Component to the type parameter.
                        action((T) (IEventSystemHandler) component, eventData);
                    }
                }

                parent = parent.parent;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_routeToParent)
            {
                DoForParents(ExecuteEvents.dragHandler, eventData);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // For example, a delta of (5, 2) on a vertical-only dragger counts as horizontal, so
            // the drag goes to the parents. Equal magnitudes match neither branch, so the drag
            // stays with the dragger.
            if (!_dragger.Horizontal && Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
            {
                _routeToParent = true;
            }
            else if (!_dragger.Vertical && Mathf.Abs(eventData.delta.x) < Mathf.Abs(eventData.delta.y))
            {
                _routeToParent = true;
            }
            else
            {
                _routeToParent = false;
            }

            if (_routeToParent)
            {
                _dragger.CancelDrag();
                DoForParents(ExecuteEvents.beginDragHandler, eventData);
            }

        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_routeToParent)
            {
                DoForParents(ExecuteEvents.endDragHandler, eventData);
            }

            // The flag is reset so that the next drag decides afresh.
            _routeToParent = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The dragger is looked up again on every enable, and the component removes itself
            // when none is found.
            _dragger = GetComponent<IDragger>();
            if (_dragger == null)
            {
                this.Destroy();
            }
        }
    }
}
