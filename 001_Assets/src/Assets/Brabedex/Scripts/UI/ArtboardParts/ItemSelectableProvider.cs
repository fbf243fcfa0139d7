/*
 * Lets a child object answer selection queries for the item it belongs to. The nearest `ItemBase`
 * in its parents is found once in `Awake`, and that item's selectable is returned.
 */
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ItemSelectableProvider : BehaviourBase, ISelectableProvider
    {
        private ItemBase _item;

        /// <summary>
        /// Reads the item's current selectable on each call; it assumes `Awake` found an item.
        /// </summary>
        public ISelectable Selectable => _item.Selectable;

        protected override void Awake()
        {
            base.Awake();
            _item = GetComponentInParent<ItemBase>();
        }
    }

}
