/*
 * Default item menu. It reads its workspace and item from a FocusView on the same GameObject and
 * fills its entries once in Awake: Pick Item, the grouping entries, Copy, Cut, Paste Here, Insert
 * and Duplicate.
 */
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.UI.ContextMenu
{
    public class WorkspaceItemContextMenu : WorkspaceItemContextMenuBase
    {
        private FocusView _focusView;

        protected override Workspace Workspace
        {
            get { return _focusView.Workspace; }
        }

        protected override ItemBase Item
        {
            get { return _focusView.ItemBase; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Must come before the Add calls, which read Workspace through _focusView.
            _focusView = GetComponent<FocusView>();

            Add(Workspace.SharedContextMenu.PickItem);
            AddGroupingItems();
            Add(Workspace.SharedContextMenu.Copy);
            Add(Workspace.SharedContextMenu.Cut);
            Add(Workspace.SharedContextMenu.PasteHere);
            Add(Workspace.SharedContextMenu.Insert);
            Add(Workspace.SharedContextMenu.Duplicate);
        }

        /// <summary>
        /// Override point for subclasses that change the grouping entries while those entries keep
        /// their second place in the list.
        /// </summary>
        protected virtual void AddGroupingItems()
        {
            Add(Workspace.SharedContextMenu.Group);
        }
    }
}
