/*
 * Moves a RectTransform with the pointer: StartDrag keeps the offset between the pointer and the
 * object, and while dragging the object follows the pointer in its parent's plane, on the axes
 * that are allowed. By default it follows the mouse every frame until EndDrag.
 */
using System;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.DragAndDrop
{
    public abstract class DragAndDropperBase : RectTransformBehaviour
    {
        private Vector2 _pointerOffset;
        private Vector2 _lastPointer;

        public event Action<DragAndDropperBase> StartDragEvent;
        public event Action<DragAndDropperBase> DragEvent;
        public event Action<DragAndDropperBase> EndDragEvent;

        public bool IsDragging { get; private set; }
        public virtual bool Horizontal { get; set; } = true;
        public virtual bool Vertical { get; set; } = true;

        protected Vector3 InitialDragPosition { get; private set; }
        protected virtual RectTransform DraggingTransform => RectTransform;
        protected RectTransform DragingContainer => (RectTransform) DraggingTransform.parent;
        protected virtual bool FollowsMouse => true;

        public void Update()
        {
            if (IsDragging && FollowsMouse)
            {
                Drag(Input.mousePosition);
            }
        }

        protected virtual void StartDrag(Vector2 pressPosition)
        {
            InitialDragPosition = DraggingTransform.localPosition;
            _pointerOffset = ScreenToContainer(pressPosition) - (Vector2) InitialDragPosition;
            _lastPointer = pressPosition;
            IsDragging = true;
            StartDragEvent?.Invoke(this);
        }

        protected virtual void Drag(Vector2 mousePosition)
        {
            if (!IsDragging || mousePosition == _lastPointer)
            {
                return;
            }
            _lastPointer = mousePosition;
            Vector2 position = ScreenToContainer(mousePosition) - _pointerOffset;
            if (!Horizontal)
            {
                position.x = InitialDragPosition.x;
            }
            if (!Vertical)
            {
                position.y = InitialDragPosition.y;
            }
            SetTargetPosition(position);
            OnDrag();
        }

        protected virtual void SetTargetPosition(Vector2 position)
        {
            DraggingTransform.localPosition = new Vector3(position.x, position.y, DraggingTransform.localPosition.z);
        }

        protected virtual void OnDrag()
        {
            DragEvent?.Invoke(this);
        }

        public void EndDrag()
        {
            if (!IsDragging)
            {
                return;
            }
            IsDragging = false;
            OnEndDrag();
        }

        protected virtual void OnEndDrag()
        {
            EndDragEvent?.Invoke(this);
        }

        private Vector2 ScreenToContainer(Vector2 screenPosition)
        {
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(DragingContainer, screenPosition, null, out local);
            return local;
        }
    }
}
