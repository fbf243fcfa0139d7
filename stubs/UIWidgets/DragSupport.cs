// Stands in for the New UI Widgets package (not to be had): DragSupport<T>, the source of a drag
// of Data. OnBeginDrag starts it (InitDrag prepares Data); while dragging, the drop target under
// the pointer is the nearest IDropSupport<T> among the parents of the front-most object hit that
// has one, asked through CanReceiveDrop, and a target the pointer leaves gets DropCanceled.
// OnEndDrag drops Data on the target under the pointer if it takes it, and then calls Dropped with
// whether it did.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UIWidgets
{
    public abstract class DragSupport<T> : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private IDropSupport<T> _currentTarget;

        public T Data { get; protected set; }

        public bool IsDragged { get; private set; }

        protected abstract void InitDrag(PointerEventData eventData);

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            IsDragged = true;
            InitDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            IDropSupport<T> target = FindTarget(eventData);
            if (_currentTarget != null && _currentTarget != target)
            {
                _currentTarget.DropCanceled(Data, eventData);
            }
            _currentTarget = target != null && target.CanReceiveDrop(Data, eventData) ? target : null;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            IDropSupport<T> target = FindTarget(eventData);
            if (_currentTarget != null && _currentTarget != target)
            {
                _currentTarget.DropCanceled(Data, eventData);
            }
            _currentTarget = null;
            bool success = target != null && target.CanReceiveDrop(Data, eventData);
            if (success)
            {
                target.Drop(Data, eventData);
            }
            else
            {
                target?.DropCanceled(Data, eventData);
            }
            IsDragged = false;
            Dropped(success);
        }

        public virtual void Dropped(bool success)
        {
        }

        private static IDropSupport<T> FindTarget(PointerEventData eventData)
        {
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, hits);
            foreach (RaycastResult hit in hits)
            {
                for (Transform current = hit.gameObject.transform; current != null; current = current.parent)
                {
                    foreach (Component component in current.GetComponents<Component>())
                    {
                        if (component is IDropSupport<T> target)
                        {
                            return target;
                        }
                    }
                }
            }
            return null;
        }
    }
}
