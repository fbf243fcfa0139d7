/*
 * Adds one keyframe with a given value at a fixed scroll position on one property's keyframe list.
 * Undo removes the keyframe at that position again.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class AddKeyframeCommand : KeyframeCommand
	{
		/// <summary>
		/// Null until the command has executed. After that it holds the keyframe that SetKeyframe
		/// returned.
		/// </summary>
		public BindingKeyframe Keyframe { get; private set; }

		private readonly int _scrollValue;
		private readonly object _bindedValue;

		public AddKeyframeCommand(Workspace workspace, ItemBindings bindings, ItemBase bindedItem, string propertyName, int scrollValue, object bindedValue)
			: base(workspace, bindings, bindedItem, propertyName)
		{
			_scrollValue = scrollValue;
			_bindedValue = bindedValue;
		}
		
		protected override void DoExecute() =>
			Keyframe = Keyframes.SetKeyframe(_scrollValue, _bindedValue);

		protected override void DoUndo() =>
			Keyframes.RemoveKeyframe(_scrollValue);
	}
}
