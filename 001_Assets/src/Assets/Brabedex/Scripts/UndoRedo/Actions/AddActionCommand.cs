/*
 * Undoable command that adds an action to its source item and removes the actions that conflict
 * with it. The conflicts and the transitions panel state are captured in the constructor, before
 * the action is added, and the same list serves every redo. Undo removes the action, restores the
 * conflicts, clears the transition selection and resets the panel.
 */
using System.Collections.Generic;
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Threading;

namespace Assets.Brabedex.Scripts.UndoRedo.Actions
{
    public class AddActionCommand : Command
    {
        public readonly ItemActionBase ItemAction;
        private readonly List<ItemActionBase> _conflicts;
        private readonly bool _wasTransitionsOpen;
        protected override bool KeepSelection => false;

        public AddActionCommand(Workspace workspace, ItemActionBase itemAction) : base(workspace)
        {
            ItemAction = itemAction;
            _conflicts = itemAction.Source.Actions.GetConflicts(itemAction);
            _wasTransitionsOpen = workspace.TopPanel.IsTransitionsOn;
        }
        protected override void DoExecute()
        {
            Workspace.TopPanel.IsTransitionsOn = true;
            ItemAction.Add();
            foreach (var conflict in _conflicts)
            {
                conflict.Remove();
            }
        }
        protected override void DoUndo()
        {
            ItemAction.Remove();
            foreach (var conflict in _conflicts)
            {
                conflict.Add();
            }
            Workspace.Selection.DeselectTransition();
            Workspace.TopPanel.IsTransitionsOn = _wasTransitionsOpen;
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // CommandsManager disposes a command when a new command drops it from the redo stack,
            // so by then undo has already removed the action.
            MainThread.Execute(ItemAction.Destroy);
        }
    }
}
