/*
 * Moves a RectTransform with the pointer: StartDrag keeps the object's start and the press point,
 * and while dragging the object follows the pointer in its parent's plane, on the axes that are
 * allowed. By default it follows the mouse every frame until EndDrag.
 */
using System;
using Assets.Telriren.UnityUtils.UI;
using Brabedex.Scripts.Movement.Scrolling;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.DragAndDrop
{
    public abstract class DragAndDropperBase : RectTransformBehaviour, IDragger
    {
        private Vector2 _pressPoint;
        private Vector2 _lastPointer;

        public event Action<DragAndDropperBase> StartDragEvent;
        public event Action<DragAndDropperBase> DragEvent;
        public event Action<DragAndDropperBase> EndDragEvent;

        public bool IsDragging { get; private set; }
        public virtual bool Horizontal { get; set; } = true;
        public virtual bool Vertical { get; set; } = true;

        protected Vector3 InitialDragPosition { get; set; }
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
            _pressPoint = ScreenToContainer(pressPosition);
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
            Vector2 position = (Vector2) InitialDragPosition + ScreenToContainer(mousePosition) - _pressPoint;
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

        // Stops following the pointer without ending the drag, as when the drag is handed on.
        public void CancelDrag()
        {
            IsDragging = false;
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
