/*
 * Property-change command for a scroll item that also takes the current axis. The axis is kept in
 * a field, and execute and undo run the base behaviour unchanged.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class ChangeScrollItemPropertiesCommand : ChangeItemPropertiesCommand
	{
		private readonly Axis _currentAxis;

		public ChangeScrollItemPropertiesCommand(Workspace workspace, ItemBase item, Axis currentAxis, params CommandPropertyValue[] properties) 
			: base(workspace, item, properties)
		{
			_currentAxis = currentAxis;
		}

		protected override void DoExecute()
		{
			base.DoExecute();
		}

		protected override void DoUndo()
		{
			base.DoUndo();
		}
	}
}
