/*
 * Undoable command that changes an ArtboardTransition's Speed and writes the earlier speed back on
 * undo.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.Commands.Transitions
{
    public class ChangeTransitionPropertiesCommand : Command
    {
        private readonly ArtboardTransition _transition;
        private readonly float _newSpeed;
        private readonly float _initialSpeed;

        public ChangeTransitionPropertiesCommand(Workspace workspace, ArtboardTransition transition, float newSpeed) : base(workspace)
        {
            _transition = transition;
            _newSpeed = newSpeed;
            // The initial speed is read when the command is constructed, not when it executes, so
            // the command must be built before the speed changes; undo always restores this
            // snapshot.
            _initialSpeed = transition.Speed;
        }

        protected override void DoExecute()
        {
            _transition.Speed = _newSpeed;
        }

        protected override void DoUndo()
        {
            _transition.Speed = _initialSpeed;
        }
    }
}
