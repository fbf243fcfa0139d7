/*
 * Undoable deletion of a set of root items, each removed and restored through a RemoveItemData.
 * Execute leaves bindings editing when the bound item is being deleted, then removes the items. If
 * the current root is left with no children, a new artboard is added to it. Undo removes that
 * artboard, undoes the bindings exit and restores the items.
 */
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using Assets.Telriren.UnityUtils.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class DeleteItemsCommand : Command
    {
        private Artboard _createdArtboard;
        private ExitBindingsCommand _bindingsCommand;
        private readonly List<RemoveItemData> _items = new List<RemoveItemData>();

        public DeleteItemsCommand(Workspace workspace, IEnumerable<ItemBase> rootItems) : base(workspace)
        {
            _items.AddRange(rootItems.Select(i => new RemoveItemData(i)));
        }

        protected override void DoExecute()
        {
            if (Workspace.IsEditingBindings && _items.Contains(i => i.Item == Workspace.Bindings.CurrentItem))
            {
                // The exit command is created once and reused on redo, so its own undo state stays
                // with this command.
                if (_bindingsCommand == null)
                    _bindingsCommand = new ExitBindingsCommand(Workspace);
                _bindingsCommand.Execute();
            }

            // Removal runs in reverse and restore runs forward, because each item records its
            // previous sibling when removed: deleting siblings A, B, C removes C, then B, then A,
            // and restoring A, then B after A, then C after B rebuilds the order.
            foreach (var item in _items.ReverseForEach())
            {
                item.Execute(Workspace);
            }

            // The artboard is created only on the first execution; redo adds the same instance
            // again. It gets the symbol artboard color when the current container is not the
            // workspace root.
            if (_createdArtboard == null && !Workspace.Current.Root.HasChildren)
            {
                _createdArtboard = Workspace.Current.CreateArtboard();
                if (Workspace.Current != Workspace.Root)
                    _createdArtboard.Color = WorkspaceConstants.SymbolArtboardColor;
            }
            if (_createdArtboard != null)
            {
                Workspace.Current.Root.AddChild(_createdArtboard);
                Workspace.SelectArtboard(_createdArtboard, true);
            }

            RefreshWorkspace();
        }

        private void RefreshWorkspace()
        {
            Workspace.ShowCurrentArtboards();
            Workspace.Bindings.Refresh();
            Workspace.RefreshPreview();
        }

        protected override void DoUndo()
        {
            // Undo mirrors execute in reverse: the created artboard goes first, then the bindings
            // exit is undone, then the items are restored.
            if (_createdArtboard != null)
                _createdArtboard.Remove(Workspace);

            _bindingsCommand?.Undo();

            foreach (var item in _items)
            {
                item.RestoreItem(Workspace);
            }

            RefreshWorkspace();
        }
    }
}
