/*
 * Lets a list row be swiped left to reveal a delete button. Pointer down records the start, and
 * Update moves the row horizontally, clamped between its rest position and one delete-button width
 * to the left. Release, or a mostly vertical gesture, ends the drag: a swipe of at least 80% of
 * the button width tweens the row open into delete mode, and anything shorter tweens it back. A
 * static field allows one open row at a time, scrolling the parent list closes rows, and clicking
 * delete snaps back and raises DeleteEvent.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using Mokus2D.Effects.Tweening;
using Mokus2D.Effects.Tweening.Properties;
using Assets.Telriren.UnityUtils.Extensions;
using UnityEngine.UI;

namespace Brabedex.Scripts.UI.Gestures
{
    public class SlideDelete : RectTransformBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// MinLength is in parent-local units. HorizontalRatio is a cosine: a gesture more than
        /// about 53° from horizontal counts as vertical. DeleteRatio is the share of the button
        /// width needed to open the row.
        /// </summary>
        private const float MinLength = 4f;
        private const float HorizontalRatio = 0.6f;
        private const float DeleteRatio = 0.8f;
        /// <summary>
        /// Shared by all instances: the row currently left open in delete mode, used to close it
        /// when another row is pressed.
        /// </summary>
        private static SlideDelete _currentDeleteItem;
        public event Action DeleteEvent;
        private Button _deleteButton;
        private Vector2 _initialMousePosition;
        private Vector2 _initialPosition;
        private float _deleteButtonWidth;
        private MouseButton? _pressedButton;
        private Tweener _tweener;
        private ScrollRect _scrollRect;
        private bool _isDeleteMode;
        private Vector2 _pressedPosition;
        private Vector2 _pressedListPosition;
        private Button _button;

        protected override void Awake()
        {
            base.Awake();
            _deleteButton = transform.parent.GetComponent<Button>("DeleteButton");
            _deleteButtonWidth = ((RectTransform)_deleteButton.transform).rect.width;
            // The delete button stays disabled until delete mode, so it cannot be clicked while
            // the row covers it.
            _deleteButton.interactable = false;
            // The rest position captured here is the target of every closing tween and of the
            // snap-back after delete.
            _initialPosition = RectTransform.localPosition;
            _tweener = new Tweener(RectTransform);
            _button = GetComponent<Button>();

            _scrollRect = GetComponentInParent<ScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnScroll);

            _deleteButton.onClick.AddListener(OnDeleteClick);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_scrollRect != null)
            {
                _scrollRect.onValueChanged.RemoveListener(OnScroll);
            }
        }

        private void OnDeleteClick()
        {
            _deleteButton.interactable = false;
            _pressedButton = null;
            _isDeleteMode = false;
            // Snaps back without a tween before the event is raised.
            RectTransform.localPosition = _initialPosition;
            DeleteEvent.Dispatch();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressedButton = eventData.button;
            _initialMousePosition = GetLocalMousePosition();
            _pressedPosition = RectTransform.localPosition;
            // Pressing any row closes a different row left open.
            CloseSelected();
        }

        private void CloseSelected()
        {
            if (_currentDeleteItem != null && _currentDeleteItem != this)
            {
                _currentDeleteItem.CancelDrag();
            }
        }

        private Vector2 GetLocalMousePosition()
        {
            return ((RectTransform)RectTransform.parent).GetLocalMousePosition();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }

        protected void Update()
        {
            // The tweener advances every frame, also when no drag is active, so opening and
            // closing animations finish.
            _tweener.UpdateWithDeltaTime();
            if (_pressedButton != null)
            {
                var offset = GetLocalMousePosition() - _initialMousePosition;
                // The drag ends when the recorded button is no longer held or the movement turns
                // vertical, handing the gesture to the scroll view.
                if (!_pressedButton.Value.IsPressed() || IsVerticalScroll(offset))
                {
                    EndDrag(offset);
                    return;
                }

                float initialOffset = _pressedPosition.x - _initialPosition.x;
                // Example: button width 100. A closed row (initialOffset 0) allows offset x from
                // −100 to 0, and an open row (initialOffset −100) allows 0 to 100, so the row
                // never leaves the range between open and rest.
                offset.x = offset.x.Clamp(-_deleteButtonWidth - initialOffset, -initialOffset);
                RectTransform.SetLocalPosition(x: _pressedPosition.x + offset.x);
            }
        }

        private void EndDrag(Vector2 offset)
        {
            // Example: width 100, so a drag of 85 left opens the row and 70 does not. On an
            // already open row the offset is zero or positive, so releasing or tapping it closes
            // it through CancelDrag.
            if (-(offset.x) >= DeleteRatio * _deleteButtonWidth)
            {
                _pressedButton = null;
                // Clearing the pressed button stops Update from moving the row while the tween
                // runs.
                TweenTo(_initialPosition.Add(x: -_deleteButtonWidth)).OnComplete(SetDeleteMode);
            }
            else
            {
                CancelDrag();
            }
        }

        private void SetDeleteMode()
        {
            CloseSelected();
            _deleteButton.interactable = true;
            _isDeleteMode = true;
            _currentDeleteItem = this;
            // The row's own button is disabled while open so tapping it does not trigger its
            // click; EnableClicks restores it after the closing tween.
            _button.interactable = false;
        }

        private void OnScroll(Vector2 arg0)
        {
            // Any scroll of the parent list closes the row; CancelDrag does nothing if the row is
            // neither pressed nor open.
            CancelDrag();
        }

        private bool IsVerticalScroll(Vector2 offset)
        {
            // Short moves never count as vertical. Example: offset (3,4) has length 5 and ratio
            // 0.6, which is not below 0.6, so it is horizontal; (2,5) gives about 0.37, which is
            // vertical.
            if (offset.magnitude < MinLength)
            {
                return false;
            }
            if (Vector2.Dot(offset, Vector2.right).Abs() / offset.magnitude < HorizontalRatio)
            {
                return true;
            }

            return false;
        }

        private void CancelDrag()
        {
            if (_pressedButton != null || _isDeleteMode)
            {
                _deleteButton.interactable = false;
                _pressedButton = null;
                _isDeleteMode = false;
                TweenTo(_initialPosition).OnComplete(EnableClicks);
            }
        }

        private void EnableClicks()
        {
            _button.interactable = true;
        }

        private TweenObject TweenTo(Vector2 position)
        {
            // Uses EffectConstants.DefaultTime with cubic ease-out and is driven by the
            // UpdateWithDeltaTime call in Update.
            return _tweener.Start(EffectConstants.DefaultTime).Tween(TransformProperties.LocalPosition, position).Ease(Mokus2D.Effects.Tween.Easing.Cubic.EaseOut);
        }
    }

}
