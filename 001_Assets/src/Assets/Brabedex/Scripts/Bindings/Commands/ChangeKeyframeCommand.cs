/*
 * Replaces the value of an existing keyframe and keeps the old value for undo. It also moves the
 * ruler thumb to that keyframe so the change is visible.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.UI;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class ChangeKeyframeCommand : KeyframeCommand
	{
		private readonly BindingKeyframe _keyframe;
		private readonly object _targetValue;
		private object _oldValue;

		public ChangeKeyframeCommand(Workspace workspace, BindingKeyframe keyframe, object targetValue)
			: base(workspace, keyframe.Parent.Bindings, keyframe.Parent.Item, keyframe.Parent.PropertyName)
		{
			_keyframe = keyframe;
			_targetValue = targetValue;
		}

		protected override void DoExecute()
		{
			Keyframes.SetKeyframe(_keyframe.ScrollValue, _targetValue, out _oldValue);

			// The thumb is moved before the preview is refreshed and applied, so the item shows
			// the state at this keyframe's position.
			Workspace.Bindings.Ruller.ThumbPosition = _keyframe.ScrollValue;
			Workspace.Bindings.RefreshPreviewBindings();
			Workspace.Bindings.ApplyCurrentThumbPosition();
		}

		protected override void DoUndo()
		{
			Keyframes.SetKeyframe(_keyframe.ScrollValue, _oldValue);

			Workspace.Bindings.Ruller.ThumbPosition = _keyframe.ScrollValue;
			Workspace.Bindings.RefreshPreviewBindings();
			Workspace.Bindings.ApplyCurrentThumbPosition();
		}
	}
}
