/*
 * Forwards a click to the DistributeView found in a parent during Awake, passing this button's
 * Direction so the view spreads the selection along that axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Telriren.UnityUtils.UI;

namespace Assets.Brabedex.Scripts.Positioning
{
    public class DistributeButton : RectTransformBehaviour, IPointerClickHandler
    {
        public DistributeDirection Direction;

        private DistributeView _distributeView;

        protected override void Awake()
        {
            base.Awake();

            _distributeView = GetComponentInParent<DistributeView>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _distributeView.Distribute(Direction);
        }
    }
}
