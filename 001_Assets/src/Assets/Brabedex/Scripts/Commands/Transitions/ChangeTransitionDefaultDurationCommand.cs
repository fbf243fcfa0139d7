/*
 * Undoable command that sets an ArtboardTransition's DefaultDuration to a new value on execute and
 * writes the old value back on undo.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.Commands.Transitions
{
    public class ChangeTransitionDefaultDurationCommand : Command
    {
        private readonly ArtboardTransition _transition;
        private readonly float _oldTime;
        private readonly float _newTime;

        /// <summary>
        /// Both values come from the caller and are not read from the transition, so undo writes
        /// back whatever oldTime was passed, even if the duration was changed elsewhere in between.
        /// </summary>
        public ChangeTransitionDefaultDurationCommand(Workspace workspace, ArtboardTransition transition,
            float oldTime, float newTime) : base(workspace)
        {
            _transition = transition;
            _oldTime = oldTime;
            _newTime = newTime;

        }
        protected override void DoExecute()
        {
            _transition.DefaultDuration = _newTime;
        }

        protected override void DoUndo()
        {
            _transition.DefaultDuration = _oldTime;
        }
    }
}
