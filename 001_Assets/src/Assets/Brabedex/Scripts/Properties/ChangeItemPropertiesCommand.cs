/*
 * Undoable command that changes several properties of one item. Execute writes each new value and
 * undo writes each old value back, both in array order.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ChangeItemPropertiesCommand : ItemCommand
	{
		public ChangeItemPropertiesCommand(Workspace workspace, ItemBase item, params CommandPropertyValue[] properties) : base(workspace, item)
		{
			_properties = properties;
		}
		
		protected override void DoExecute()
		{
			foreach (var property in _properties) {
				property.Apply(Item);
			}
		}

		protected override void DoUndo()
		{
			foreach (var property in _properties) {
				property.Undo(Item);
			}
		}
		private readonly CommandPropertyValue[] _properties;
	}
}
