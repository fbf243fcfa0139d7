/*
 * Grouping command whose group also gets the given MovementType on the named property. The value
 * is written once at construction, and the group instance is reused on redo.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Commands.BasicCommands;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class GroupToScrollItemsCommand : GroupItemsCommand
    {
		private readonly MovementType _movementType;

        public GroupToScrollItemsCommand (Workspace workspace,
            MovementType movementType, string propertyName)
            : base (workspace)
        {
			_movementType = movementType;
			Group.SetPropertyValue (propertyName, movementType);
		}
    }
}
