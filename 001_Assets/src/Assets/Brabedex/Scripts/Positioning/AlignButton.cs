/*
 * Forwards a click to the AlignView found in a parent during Awake. When both flags are set, the
 * horizontal call runs before the vertical one, and each call clears the other axis, so the result
 * is two separate repositions, one per axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Telriren.UnityUtils.UI;

namespace Assets.Brabedex.Scripts.Positioning
{
    public class AlignButton : RectTransformBehaviour, IPointerClickHandler
    {
        public bool AlignHorizontal;
        public float HorizontalAlignValue;
        public bool AlignVertical;
        public float VerticalAlignValue;

        private AlignView _alignView;

        protected override void Awake()
        {
            base.Awake();

            _alignView = GetComponentInParent<AlignView>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (AlignHorizontal)
            {
                _alignView.AlignHorizontal(HorizontalAlignValue);
            }
            if (AlignVertical)
            {
                _alignView.AlignVertical(VerticalAlignValue);
            }
        }
    }
}
