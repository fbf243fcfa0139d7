/*
 * Single-item scroll grouping. The group gets the scroll setting on one property and also takes
 * over the item's value of the other scroll property. The item's value of that property is set to
 * Static on execute and given back on undo.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Commands.BasicCommands;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class GroupOneItemToScrollCommand : GroupToScrollItemsCommand
    {
        private readonly ItemBase _item;
        private readonly MovementType _otherValue;
        private readonly string _otherProperty;

        public GroupOneItemToScrollCommand (Workspace workspace,
            MovementType movementType, string propertyName)
            : base (workspace, movementType, propertyName)
        {
            // Only the first selected item is used, so at least one item must be selected.
            _item = workspace.Selection.SelectedItems.First().Item;
            _otherProperty = MovementUtil.GetOtherScrollProperty(propertyName);
            // Read at construction and cast to MovementType; this is the value both the group gets
            // and undo restores on the item.
            _otherValue = (MovementType)_item.GetPropertyValue(_otherProperty);
            Group.SetPropertyValue(_otherProperty, _otherValue);
        }

        protected override void DoExecute()
        {
            base.DoExecute();
            _item.SetPropertyValue(_otherProperty, MovementType.Static);
        }

        protected override void DoUndo()
        {
            base.DoUndo();
            _item.SetPropertyValue(_otherProperty, _otherValue);
        }
    }
}
