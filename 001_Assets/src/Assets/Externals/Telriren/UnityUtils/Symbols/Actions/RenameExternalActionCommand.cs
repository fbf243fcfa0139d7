/*
 * Undoable rename of an external action. When the action is the only valid one in its symbol
 * event, the constructor captures the actions that use that event. Execute moves them to the event
 * for the new name and Undo moves them back to the old-name event.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Actions
{
    public class RenameExternalActionCommand : Command
    {
        private readonly ExternalAction _action;
        private readonly string _newName;
        private readonly string _oldName;
        private readonly List<ItemActionBase> _actionsToMove;

        public RenameExternalActionCommand(Workspace workspace, ExternalAction action, string newName) : base(workspace)
        {
            _action = action;
            _oldName = _action.Name;
            _newName = newName;

            // With any other count, _actionsToMove stays null and TryMoveActions does nothing, so
            // only the action's own name changes.
            if (_action.SymbolEvent.ValidActionsCount == 1)
            {
                _actionsToMove = _action.SymbolEvent.GetValidUsedInActions();
            }
        }

        protected override void DoExecute()
        {
            TryMoveActions(_newName);
            
           _action.Rename(_newName);
        }

        protected override void DoUndo()
        {
            TryMoveActions(_oldName);
            _action.Rename(_oldName);
        }

        /// <summary>
        /// GetEvent creates and registers an event for the name when none exists, so the users
        /// always have an event to move to.
        /// </summary>
        private void TryMoveActions(string to)
        {
            if (_actionsToMove != null)
            {
                var nextEvent = _action.Symbol.Events.GetEvent(to); 
                foreach (var action in _actionsToMove)
                {
                    action.ChangeSymbolEvent(nextEvent);
                }
            }
        }
    }
}
