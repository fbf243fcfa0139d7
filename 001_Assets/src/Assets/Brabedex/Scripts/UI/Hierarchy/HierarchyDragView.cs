/*
 * A repeater over the dragged items that serves as the floating drag preview; IsVisible toggles
 * its GameObject, and Awake hides the template Item.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI.Controls;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Hierarchy
{
    public class HierarchyDragView : Repeater<ItemBase>
    {
        public RectTransform RectTransform { get; private set; }

        public bool IsVisible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        protected override void Awake()
        {
            base.Awake();

            Item.SetActive(false);
            RectTransform = (RectTransform) transform;
        }
    }
}
