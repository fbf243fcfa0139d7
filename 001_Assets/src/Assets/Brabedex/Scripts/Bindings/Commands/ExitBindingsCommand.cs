/*
 * Ends binding editing. The item and axis being edited are read at construction, so undo can
 * reopen editing where it was.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class ExitBindingsCommand : Command
	{
		private readonly Rectangle _item;
		private readonly Axis _axis;

		public ExitBindingsCommand(Workspace workspace)
			: base(workspace)
		{
			_item = workspace.Bindings.CurrentItem;
			_axis = workspace.Bindings.CurrentAxis;
		}

		protected override void DoExecute() =>
			Workspace.Bindings.EndEditing();

		protected override void DoUndo() =>
			Workspace.Bindings.EditBindings(_item, _axis);
	}
}
