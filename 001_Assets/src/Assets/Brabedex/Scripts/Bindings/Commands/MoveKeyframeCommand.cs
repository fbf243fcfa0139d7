/*
 * Moves a keyframe's value from one scroll position to another and back on undo, reapplying the
 * current thumb position after each step.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class MoveKeyframeCommand : KeyframeCommand
	{
		private readonly int _initialScrollValue;
		private readonly int _targetScrollValue;
		private object _replacedValue;
		private readonly object _bindedValue;

		public MoveKeyframeCommand(Workspace workspace, ItemBindings bindings, ItemBase bindedItem, string propertyName, int targetScrollValue, object value, int initialScrollValue)
			: base(workspace, bindings, bindedItem, propertyName)
		{
			_initialScrollValue = initialScrollValue;
			_targetScrollValue = targetScrollValue;
			_bindedValue = value;
		}

		protected override void DoExecute()
		{
			Keyframes.RemoveKeyframe(_initialScrollValue);
			// Whatever value was already at the target is kept so undo can restore it.
			Keyframes.SetKeyframe(_targetScrollValue, _bindedValue, out _replacedValue);
			Workspace.Bindings.ApplyCurrentThumbPosition();
		}

		protected override void DoUndo()
		{
			// A null replaced value is taken to mean the target had no keyframe, so the moved
			// keyframe is simply removed there; otherwise the overwritten value comes back.
			// Example: moving 10 onto an existing keyframe at 30 and undoing restores the old
			// value at 30 and the moved value at 10.
			if (_replacedValue == null)
				Keyframes.RemoveKeyframe(_targetScrollValue);
			else
				Keyframes.SetKeyframe(_targetScrollValue, _replacedValue);
			Keyframes.SetKeyframe(_initialScrollValue, _bindedValue);
			Workspace.Bindings.ApplyCurrentThumbPosition();
		}
	}
}
