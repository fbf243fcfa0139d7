/*
 * Lets a hierarchy row's text pass press, release and click events to handlers above it, and on a
 * double or later click asks the enclosing HierarchyViewComponent, found once in Awake, to select
 * the text.
 */
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Hierarchy
{
    public class HierarchyText : BehaviourBase, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        private const int SelectClicks = 2;
        private HierarchyViewComponent _component;

        protected override void Awake()
        {
            base.Awake();
            _component = GetComponentInParent<HierarchyViewComponent>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            this.ExecuteParentHierarchy<IPointerClickHandler>(eventData, ExecuteEvents.pointerClickHandler);

            // Forwarding happens first and for every count; a click count of 2, 3 or more triggers
            // selection.
            if (eventData.clickCount >= SelectClicks)
            {
                _component.SelectText();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            this.ExecuteParentHierarchy<IPointerDownHandler>(eventData, ExecuteEvents.pointerDownHandler);
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            this.ExecuteParentHierarchy<IPointerUpHandler>(eventData, ExecuteEvents.pointerUpHandler);
        }
    }
}
