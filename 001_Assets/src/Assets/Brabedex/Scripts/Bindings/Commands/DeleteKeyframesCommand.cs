/*
 * Removes a set of keyframes and puts them back on undo, refreshing the bindings view after either
 * step.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.UI;
using System.Linq;
using System.Collections.Generic;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class DeleteKeyframesCommand : Command
	{
		protected readonly List<KeyframeData> Keyframes;

		public DeleteKeyframesCommand(Workspace workspace, params BindingKeyframe[] keyframes)
			: base(workspace) =>
			Keyframes = keyframes.Select(k => new KeyframeData(k)).ToList();

		/// <summary>
		/// Starts with an empty list for subclasses to fill.
		/// </summary>
		protected DeleteKeyframesCommand(Workspace workspace)
			: base(workspace)
		{
			Keyframes = new List<KeyframeData>();
		}

		protected override void DoExecute()
		{
			foreach (var keyframe in Keyframes)
				keyframe.Remove();

			Workspace.Bindings.Refresh();
		}

		protected override void DoUndo()
		{
			foreach (var keyframe in Keyframes)
				keyframe.Add();

			Workspace.Bindings.Refresh();
		}
	}

}
