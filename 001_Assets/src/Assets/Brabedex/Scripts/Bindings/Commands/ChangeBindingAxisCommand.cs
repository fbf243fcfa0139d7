/*
 * Switches binding editing to another axis, and back to the previous axis on undo. The previous
 * axis is read at construction, but the edited item is read from the workspace each time the
 * command runs.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using Assets.Telriren.UnityUtils.Geometry;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class ChangeBindingAxisCommand : Command
	{
		private readonly Axis _axis;
		private readonly Axis _previousAxis;

		public ChangeBindingAxisCommand(Workspace workspace)
			: base(workspace)
		{
			_previousAxis = workspace.Bindings.CurrentAxis;
			// Without an explicit axis, the target is the other 2D axis of the current one.
			_axis = workspace.Bindings.CurrentAxis.Other2D();
		}

		public ChangeBindingAxisCommand(Workspace workspace, Axis axis)
			: base(workspace)
		{
			_previousAxis = workspace.Bindings.CurrentAxis;
			_axis = axis;
		}

		protected override void DoExecute() =>
			Workspace.Bindings.EditBindings(Workspace.Bindings.CurrentItem, _axis);

		protected override void DoUndo() =>
			Workspace.Bindings.EditBindings(Workspace.Bindings.CurrentItem, _previousAxis);
	}
}
