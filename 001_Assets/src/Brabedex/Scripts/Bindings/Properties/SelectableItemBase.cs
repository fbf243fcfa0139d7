/*
 * Mirrors an item node's selection state on a list view item, and lets a click select the item in
 * its workspace. IsSelected pushes each change to both the node and the view and then refreshes
 * state. The node's selection events feed back into IsSelected, and the check for an unchanged
 * value keeps that round trip from looping. Listeners are attached and removed along with the
 * item, and the initial state is read from the node when an item is set.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.Bindings.Properties
{

    public class SelectableItemBase<T> : FocusedItemBase<T>, IPointerDownHandler, IPointerClickHandler
        where T : UnityEngine.MonoBehaviour, IStateRefreshable, ISelectableListItem
    {
        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    Item.Node.IsSelected = value;
                    View.IsSelected = value;
                    RefreshState();
                }
            }
        }

        protected override void OnItemSet()
        {
            base.OnItemSet();
            IsSelected = Item.Node.IsSelected;
        }

        protected override void AddItemListeners(ItemBase item)
        {
            base.AddItemListeners(item);
            item.Node.SelectionChangeEvent += OnItemSelectionChange;
        }

        protected override void RemoveItemListeners(ItemBase item)
        {
            base.RemoveItemListeners(item);
            item.Node.SelectionChangeEvent -= OnItemSelectionChange;
        }

        private void OnItemSelectionChange(ItemNode item)
        {
            IsSelected = item.IsSelected;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Selection goes through the workspace's Selection. The cast assumes the item's workspace
        /// is a Workspace.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            ((Workspace) Item.Workspace).Selection.Select(Item.Selectable);
        }
    }
}
