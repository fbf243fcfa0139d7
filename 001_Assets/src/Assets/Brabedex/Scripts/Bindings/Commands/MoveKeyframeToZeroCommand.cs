/*
 * Deletes a dragged keyframe and makes its value the property's initial value. Undo restores the
 * previous initial value and the keyframe.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.UI;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class MoveKeyframeToZeroCommand : DeleteKeyframesCommand
	{
		private readonly KeyframeData _keyframeData;
		private readonly object _oldValue;
		private readonly PropertyKeyframesBase _keyframes;

		public MoveKeyframeToZeroCommand(Workspace workspace, BindingKeyframe keyframe, int startDragScrollValue)
			: base(workspace)
		{
			_keyframes = keyframe.Parent;
			// The initial value is applied before it is read, at construction rather than when the
			// command executes.
			_keyframes.ApplyInitialValue();

			_oldValue = _keyframes.InitialValue;

			_keyframeData = new KeyframeData(keyframe);
			// Deletion targets the position where the drag started, not the keyframe's current
			// position.
			_keyframeData.ScrollValue = startDragScrollValue;

			Keyframes.Add(_keyframeData);
		}

		protected override void DoExecute()
		{
			_keyframes.SetInitialValue(_keyframeData.BindedValue);
			base.DoExecute();
		}

		protected override void DoUndo()
		{
			_keyframes.SetInitialValue(_oldValue);
			base.DoUndo();
		}
	}
}
