/*
 * Opens binding editing for a rectangle on an axis; undo ends editing.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Brabedex.Scripts.Movement;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class EnterBindingsCommand : Command
	{
		private readonly Rectangle _item;
		private readonly Axis _axis;

		public EnterBindingsCommand(Workspace workspace, Rectangle item, Axis axis)
			: base(workspace)
		{
			_item = item;
			_axis = axis;
		}

		public EnterBindingsCommand(Workspace workspace, Rectangle item)
			: base(workspace)
		{
			_item = item;
			// Picks X when Horizontal is anything other than Static, and Y otherwise.
			_axis = item.Horizontal != MovementType.Static
				? Axis.X
				: Axis.Y;
		}
		

		protected override void DoExecute() =>
			Workspace.Bindings.EditBindings(_item, _axis);

		protected override void DoUndo() =>
			Workspace.Bindings.EndEditing();
	}
}
