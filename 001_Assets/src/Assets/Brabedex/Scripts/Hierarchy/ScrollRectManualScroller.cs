/*
 * Drags a ScrollRect's content with a chosen mouse button. StartScroll records the mouse position
 * and the content position. Each Update then moves the content by the mouse offset until the
 * button is released; the release ends scrolling and clears the EventSystem selection.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Hierarchy
{
    public class ScrollRectManualScroller:RectTransformBehaviour
    {
        private ScrollRect _scrollRect;
        private bool _isScrolling;
        private MouseButton _button;
        private Vector2 _initialMousePosition;
        private Vector2 _initialContentPosition;

        protected override void Awake()
        {
            base.Awake();
            _scrollRect = GetComponent<ScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnScroll);
        }

        private void OnScroll(Vector2 arg0)
        {
        }

        public void StartScroll(MouseButton button)
        {
            _button = button;
            _initialMousePosition = RectTransform.GetLocalMousePosition();
            _initialContentPosition = _scrollRect.content.localPosition;
            _isScrolling = true;
        }

        protected void Update()
        {
            if (_isScrolling)
            {
                if (!_button.IsPressed())
                {
                    _isScrolling = false;
                    EventSystem.current.SetSelectedGameObject(null);
                    return;
                }
                Scroll();
            }
        }

        /// <summary>
        /// Uses the offset from the starting point rather than from the last frame, so the content
        /// stays locked to the mouse. Axes the ScrollRect does not scroll are zeroed. Example:
        /// content starts at (0,-50) and the mouse moves (10,30) with only vertical on, giving
        /// (0,-20).
        /// </summary>
        private void Scroll()
        {
            Vector2 mouseDelta = (RectTransform.GetLocalMousePosition() - _initialMousePosition);
            if (!_scrollRect.horizontal)
            {
                mouseDelta.x = 0;
            }
            if (!_scrollRect.vertical)
            {
                mouseDelta.y = 0;
            }
            _scrollRect.content.localPosition = _initialContentPosition + mouseDelta;
        }
    }
}
