/*
 * Binds several properties of one item at the captured scroll position through an
 * ItemBindingsHolder, refreshing the bindings view after apply and after undo.
 */
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class SetBindingsCommand : BindingCommand
	{
		private readonly ItemBindingsHolder _holder;

		public SetBindingsCommand(Workspace workspace, Rectangle scrollItem, Axis axis, ItemBase item, params CommandPropertyValue[] properties)
			: base(workspace, scrollItem, axis) =>
			_holder = new ItemBindingsHolder(Bindings, ScrollValue, item, properties);

		protected override void DoExecute()
		{
			_holder.Apply();
			Workspace.Bindings.Refresh();
		}

		protected override void DoUndo()
		{
			_holder.Undo();
			Workspace.Bindings.Refresh();
		}
	}
}
