/*
 * Gives a symbol in the library list a context menu with Rename, Duplicate, Copy and Delete. It
 * needs a LibraryView among its parents and a SymbolListViewItem on the same object, both looked
 * up in Awake. Each action works on that item's symbol data through the library's workspace.
 */
using Assets.Externals.Telriren.UnityUtils.Extensions;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.UI.ContextMenu;

namespace Brabedex.Scripts.Library.List
{
    public class SymbolContextMenu : ContextMenuEnabledItemBase
    {
        private LibraryView _library;
        private SymbolListViewItem _item;

        protected override Workspace Workspace => _library.Workspace;

        protected override void Awake()
        {
            base.Awake();
            _library = GetComponentInParent<LibraryView>();
            _item = GetComponent<SymbolListViewItem>();

            var menuItemData1 = new ContextMenuItemData(Messages.ContextMenu.Copy, OnCopy);
            var menuItemData2 = new ContextMenuItemData(Messages.ContextMenu.Rename, OnRename);
            var menuItemData3 = new ContextMenuItemData(Messages.ContextMenu.Duplicate, OnDuplicate);
            var menuItemData4 = new ContextMenuItemData(Messages.ContextMenu.Delete, OnDelete);
            
            // Items are added in this order, not in the order they were created.
            Add(menuItemData2);
            Add(menuItemData3);
            Add(menuItemData1);
            Add(menuItemData4);
        }

        private void OnDelete()
        {
            // Deletion goes through the workspace symbols controller as a one-item list.
            Workspace.SymbolsContoller.DeleteSymbols(_item.Data.ToOneItemList());
        }

        private void OnCopy()
        {
            // CopyItems takes workspace items, so a temporary SymbolItem is built from the symbol
            // data and destroyed once the copy call returns.
            var symbolItem = SymbolItem.Instantiate(_library.Workspace, _item.Data);
            _library.Workspace.CopyPaste.CopyItems(symbolItem.ToOneItemList<ItemBase>());
            symbolItem.Destroy();
        }

        private void OnDuplicate()
        {
            _library.Workspace.SymbolsContoller.Duplicate(_item.Data);
        }

        private void OnRename()
        {
            _item.Rename();
        }
    }
}
