/*
 * Endless horizontal scale built from copies of DistanceScaleItem placed along a ScrollRect's
 * content. Only the items that cover the viewport are placed. RefreshItems, run on start, on
 * scroll, on resize and after each move, computes the index range from the content offset and the
 * item width. It places pooled copies at index times width and then hides the leftovers.
 */
using Assets.Brabedex.Scripts.UI.Controls.DistanceScaleControl;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Controls.UnlimitedScaleControl
{
    public class UnlimitedScale : RectTransformBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public ScrollRect ScrollRect { get; private set; }
        public DistanceScaleItem DefaultItem;

        private OneTimePool<DistanceScaleItem> _scaleItems;

        protected override void Awake()
        {
            base.Awake();

            ScrollRect = GetComponentInChildren<ScrollRect>();
            // The template is hidden and serves only as the pool's prototype.
            DefaultItem.gameObject.SetActive(false);
            _scaleItems = new OneTimePool<DistanceScaleItem>(DefaultItem, ScrollRect.content, null, null);
            ScrollRect.onValueChanged.AddListener(OnScrollRectChange);
        }

        public float ScalePosition
        {
            // Content moved left by 300 gives ScalePosition 300, and the setter writes the negated
            // value back.
            get { return - ScrollRect.content.localPosition.x; }
            set { ScrollRect.content.SetLocalPosition(-value); }
        }

        protected override void Start()
        {
            base.Start();

            RefreshItems();
        }
       
        private void RefreshItems()
        {
            var itemWidth = DefaultItem.transform.ToRectTransform().rect.width;
            // Example: item width 100, content x -250 and viewport width 420 give a start index of
            // floor(2.5) = 2 and a last index of 2 + ceil(4.2) = 7, so items 2 to 7 cover 200 to
            // 800.
            var startItemIndex = MathExtensions.Floor(-ScrollRect.content.localPosition.x/itemWidth);
            var lastItemIndex = startItemIndex + MathExtensions.Ceiling(ScrollRect.viewport.rect.width/itemWidth);
            // The end index is inclusive, so one more item than the viewport strictly needs is
            // placed.
            for (var i = startItemIndex; i <= lastItemIndex; i++)
            {
                var distanceScaleItem = _scaleItems.Get();
                distanceScaleItem.Data = i;
                distanceScaleItem.transform.SetLocalPosition(i * itemWidth);
                distanceScaleItem.gameObject.SetActive(true);
            }
            // Called after the loop, so it runs after every item for this pass has been taken.
            _scaleItems.HideRedundantItems();
        }

       

        private void OnScrollRectChange(Vector2 arg0)
        {
            RefreshItems();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            // This callback can arrive before Awake has set ScrollRect, and the check skips the
            // refresh in that case.
            if (ScrollRect != null)
            {
                RefreshItems();
            }
        }

        public void SetScrollValue(float value)
        {
            // Unlike the ScalePosition setter, this takes the raw content position without
            // negating it.
            ScrollRect.content.SetLocalPosition(value);
            RefreshItems();
        }

        /// <summary>
        /// Empty, but implementing the handler makes this object the target for pointer down, so
        /// the event does not bubble to parent handlers.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }

        public void Move(float offset)
        {
            // Shifts the content by offset from its current position, then rebuilds the visible
            // items.
            ScrollRect.content.AddLocalPosition(offset);
            RefreshItems();
        }
    }
}
