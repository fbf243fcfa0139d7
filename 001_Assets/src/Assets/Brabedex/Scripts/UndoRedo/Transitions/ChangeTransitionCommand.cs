/*
 * Undoable command that switches a transition between two PropertyTransition values. Execute and
 * redo apply NewValue, and undo applies the old value, both through the base class's
 * ApplyTransition. The caller supplies both values, so the constructor reads nothing from the
 * transition itself.
 */
using Brabedex.Scripts.Commands.Transitions;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;

namespace Assets.Brabedex.Scripts.UndoRedo.Transitions
{
    public class ChangeTransitionCommand : ChangeTransitionCommandBase
    {
        private readonly PropertyTransition _oldValue;
        public readonly PropertyTransition NewValue;
        public ChangeTransitionCommand(Workspace workspace, ArtboardTransition transition, PropertyTransition oldValue, PropertyTransition newValue)
            : base(workspace, transition)
        {
            _oldValue = oldValue;
            NewValue = newValue;
        }
        protected override void DoExecute()
        {
            ApplyTransition(NewValue);
        }
        protected override void DoUndo()
        {
            ApplyTransition(_oldValue);
        }
    }
}
