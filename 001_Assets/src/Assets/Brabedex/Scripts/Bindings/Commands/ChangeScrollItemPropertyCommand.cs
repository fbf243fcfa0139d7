/*
 * Single-property change command that also takes an axis and keeps it in a field. Execute runs the
 * base behaviour unchanged and undo is inherited.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class ChangeScrollItemPropertyCommand : ChangePropertyCommand
	{
		private readonly Axis _axis;

		public ChangeScrollItemPropertyCommand(Workspace workspace, ItemBase item, Axis axis, CommandPropertyValue value) 
			: base(workspace, item, value)
		{
			_axis = axis;
		}

		protected override void DoExecute()
		{
			base.DoExecute();
		}
	}
}
