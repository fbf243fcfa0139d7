/*
 * Turns each selected symbol instance into a plain Rectangle container and removes the instance.
 * The container takes the instance's name, transform and size, and the children of its internal
 * artboard. BreakSymbolCommand builds one BreakSymbolItem per selected SymbolItem when
 * constructed, runs them on execute and then selects the new containers. Undo destroys the
 * containers and puts the instances back.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Containers.Edit;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class BreakSymbolCommand : Command
    {
        private readonly List<BreakSymbolItem> _items;

        public BreakSymbolCommand(Workspace workspace) : base(workspace)
        {
            // Selected items that are not symbol instances are skipped; with none selected, the
            // command runs but breaks nothing.
            _items = workspace.Selection.SelectedItems
                .Where(i => i.Item is SymbolItem)
                .Select(i => new BreakSymbolItem(workspace, (SymbolItem)i.Item))
                .ToList();
        }

        protected override void DoExecute()
        {
            Workspace.Selection.ClearSelection();
            foreach (var item in _items)
                item.Execute();
            Workspace.Selection.SelectItems(_items.Select(i => (ItemBase)i.NewContainer).ToList());
            Workspace.RefreshPreview();
        }

        protected override void RestoreSelectionAfterExecute()
        {
        }

        protected override void DoUndo()
        {
            Workspace.Selection.ClearSelection();
            foreach (var item in _items)
                item.Undo();
            Workspace.RefreshPreview();
        }
    }

    public class BreakSymbolItem
    {
        private readonly Workspace _workspace;
        private readonly SymbolItem _item;
        private List<ItemBase> _children;
        private readonly RemoveItemData _symbolData;
        private readonly ItemBase _addBefore;
        public Rectangle NewContainer { get; private set; }

        public BreakSymbolItem(Workspace workspace, SymbolItem item)
        {
            _workspace = workspace;
            _item = item;
            _symbolData = new RemoveItemData(item);
            // Captured before anything is removed, so Execute can insert the container in the
            // instance's former slot among its siblings.
            _addBefore = _item.NextSibling;
        }

        public void Execute()
        {
            NewContainer = Rectangle.Instantiate(_workspace);
            ItemUtil.CopyProperties(_item.LoadedArtboard, NewContainer);
            NewContainer.ItemName = _item.ItemName;
            NewContainer.Rotation = _item.Rotation;
            NewContainer.LocalPosition = _item.LocalPosition;
            NewContainer.Width = _item.Width;
            NewContainer.Height = _item.Height;
            _symbolData.Parent.AddChildBefore(NewContainer, _addBefore);
            // The children are snapshotted first because moving them below changes the artboard's
            // child collection.
            _children = _item.InternalArtboard.Node.Children.Select(n => n.Item).ToList();
            foreach (var child in _children)
            {
                ItemUtil.ChangeParentKeepingPosititon(_workspace, child, NewContainer);
                UpdateChildContainers(child);
                // Symbol instances keep their scale; other children have it baked into width and
                // height, e.g. signed size (10, 20) with scale (2, 0.5) becomes 20 by 10 at scale
                // one.
                if (!(child is SymbolItem))
                {
                    var signedSize = child.SignedSize;
                    var localScale = child.LocalScale;
                    child.Width = signedSize.x * localScale.x;
                    child.Height = signedSize.y * localScale.y;
                    child.LocalScale = Vector2.one;
                }
            }
            // The instance is removed only after its children have moved out, and the container
            // then takes the instance's name.
            _symbolData.Execute(_workspace);
            NewContainer.Rename(_symbolData.Item.ItemName);
        }

        private void UpdateChildContainers(ItemBase parent)
        {
            // The enumeration can include the item itself, which is skipped; every other container
            // below it is told it was added to a parent.
            foreach (var child in parent)
            {
                if (child != parent)
                {
                    ((EditContainerBase)child.Container).OnAddToParent();
                }

            }
        }
        
        public void Undo()
        {
            NewContainer.RemoveAndDestroy(_workspace);
            // Marked dirty because Execute moved its internal artboard's children into the
            // container that was just destroyed.
            _symbolData.RestoreItem(_workspace);
            ((SymbolItem)_symbolData.Item).SetArtboardDirty();
        }
    }
}
