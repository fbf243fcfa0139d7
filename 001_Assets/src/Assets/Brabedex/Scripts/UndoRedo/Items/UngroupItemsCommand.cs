/*
 * Dissolves selected groups by moving each group's children before the group, into the nearest
 * ancestor that is not itself being ungrouped. Groups whose color alpha is zero are also removed
 * after the move, and on undo they are restored before the children move back. Other groups stay
 * in place, emptied. The final selection is the original selection plus the moved children, minus
 * anything left without a parent.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class UngroupItemsCommand : ChangeItemsPositionCommand
    {
        private readonly List<RemoveItemData> _toRemove = new List<RemoveItemData> ();
        private readonly List<ItemBase> _selection = new List<ItemBase>();

        public UngroupItemsCommand(Workspace workspace) : base(workspace)
        {
            var initialSelection = workspace.Selection.SelectedItems.Select (s => s.Item);

            var rootItems = GroupingUtil.GetRootItems (Workspace);
            _selection.AddRange(initialSelection);

            foreach (var group in rootItems) 
            {
                // Only groups whose color has zero alpha are deleted; the rest keep existing once
                // emptied.
                if (group.Color.A == 0)
                    _toRemove.Add (new RemoveItemData (group));

                var children = group.GetChildren ();
                var parent = GetParent (group, rootItems);
                AddItems (children, new InsertPosition (parent, group));

                _selection.AddRange(children);
            }
        }

        private ItemBase GetParent(ItemBase group, List<ItemBase> groups)
        {
            var parent = group.Parent;
            // Climbs past ancestors that are also being ungrouped, stopping at an artboard, so
            // children never land inside a group that is itself being dissolved.
            while (groups.Contains(parent) && parent.ItemType != ItemType.Artboard)
                parent = parent.Parent;
            return parent;
        }

        protected override void DoExecute ()
        {
            base.DoExecute ();
            foreach (var rID in _toRemove)
                rID.Execute (Workspace);

            // Items whose Parent is null after the move, such as removed groups, are dropped from
            // the selection.
            var items = _selection.Where (i => i.Parent != null).ToList ();
            Workspace.Selection.SelectItems (items);
        }

        protected override void DoUndo ()
        {
            // Removed groups come back first, so base undo can move the children back into them.
            foreach (var rID in _toRemove)
                rID.RestoreItem (Workspace);
            base.DoUndo ();
        }
    }
}
