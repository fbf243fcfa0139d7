/*
 * Shows a custom cursor while the pointer hovers over or presses this UI element, and clears it
 * when neither holds. Pointer events set the hover and press flags, and each flag change calls
 * RefreshCursor, which writes Cursor into the shared Cursors.Current and records that this item
 * did so. The cursor is only cleared by an item that set it, so an item that never showed its
 * cursor does not wipe one shown by another. Update drops hover once the mouse point is outside
 * the rect, and disabling clears the cursor.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.MouseCursors
{
    public class CursorItem : RectTransformBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Default cursor; subclasses may override the getter to compute it instead.
        /// </summary>
        public virtual Cursors.CursorData Cursor { get; set; } = Cursors.ResizeDiagonalRight;

        /// <summary>
        /// True from this item writing Cursors.Current until it clears it, even if another writer
        /// has replaced the cursor in between.
        /// </summary>
        protected bool IsCursorSet { get; private set; }

        private bool _isPressed;
        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                _isPressed = value;
                RefreshCursor();
            }
        }

        private bool _isHover;
        public bool IsHover
        {
            get { return _isHover; }
            set
            {
                _isHover = value;
                RefreshCursor();
            }
        }

        public void Update()
        {
            if (IsHover && !RectTransform.ContainsCurrentMousePoint())
            {
                IsHover = false;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            IsHover = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            IsHover = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            IsPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            IsPressed = false;
        }

        public void RefreshCursor()
        {
            if (IsPressed || IsHover)
            {
                Cursors.Current = Cursor;
                IsCursorSet = true;
            }
            else
            {
                TryRemoveCursor();
            }
        }

        private void TryRemoveCursor()
        {
            if (IsCursorSet)
            {
                Cursors.Current = null;
                IsCursorSet = false;
            }
        }

        /// <summary>
        /// Once disabled, Update no longer runs, so the cursor this item set is cleared here
        /// instead.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            TryRemoveCursor();
        }
    }
}
