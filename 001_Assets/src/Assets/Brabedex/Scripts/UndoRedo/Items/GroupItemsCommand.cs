/*
 * Wraps the selected root items, artboards excepted, in a new rectangle named "Group". The
 * constructor computes the items' bounds and the slot of the top selected item. Execute inserts
 * and sizes the group and then lets the base class move the items into it. Undo moves them back
 * before removing the group.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Commands.BasicCommands;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class GroupItemsCommand : ChangeItemsPositionCommand
    {
        private const string Name = "Group";
        protected readonly Rectangle Group;
        private readonly InsertPosition _insertData;
        private UnityEngine.Rect _bounds;

        public GroupItemsCommand(Workspace workspace) : base(workspace)
        {
            var items = GroupingUtil.GetRootItems(workspace);
            // Artboards are excluded from both the grouping and the bounds.
            items.Remove(i=>i is Artboard);

            _bounds = GroupingUtil.CalculateBounds(items);

			// The group is created once here and reused by every execute, so redo inserts the same
			// instance.
			Group = Rectangle.Instantiate(Workspace, null);
            Group.ItemName = Name;
            Group.Color = WorkspaceConstants.GroupColor;

            var topItem = GroupingUtil.GetTopSelectedItem(items);
            
            // The group takes the slot given by GetAddBefore for the top selected item, under that
            // item's parent.
            _insertData = new InsertPosition(topItem.Parent, CopyPasteUtil.GetAddBefore(topItem));

            AddItems(items, new InsertPosition(Group, null));
        }

        protected override void DoExecute()
        {
            Workspace.Selection.ClearSelection();
            _insertData.AddToParent(Group);
            Group.Width = _bounds.size.x;
            Group.Height = _bounds.size.y;
            // The group is sized and placed before base.DoExecute moves the items in; items have
            // no target local position, so each keeps its artboard position under the already
            // placed group.
            Group.LocalPosition = _insertData.Parent.ArtboardPositionToLocal(_bounds.LeftTop());

            base.DoExecute();
        }

        protected override void SelectItems()
        {
            Workspace.Selection.Select(Group.Selectable);
        }

        protected override void DoUndo()
        {
            // Items leave the group before the group itself is removed.
            base.DoUndo();
            Group.Remove(Workspace);
        }
    }
}
