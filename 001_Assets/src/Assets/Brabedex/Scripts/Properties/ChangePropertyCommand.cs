/*
 * Undoable command for one property of one item whose target value can still change after it runs.
 */
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ChangePropertyCommand : ItemCommand, IPropertyChangeCommand
	{
		public ChangePropertyCommand(Workspace workspace, ItemBase item, CommandPropertyValue value) : base(workspace, item)
		{
			_value = value;
		}

		/// <summary>
		/// Replaces the new value and applies it at once, so a continuous edit reuses one command
		/// while undo still restores the original old value.
		/// </summary>
		public virtual void SetNewValue(object newValue)
		{
			_value.SetNewValue(newValue);
			_value.Apply(Item);
		}

		protected override void DoExecute()
		{
			_value.Apply(Item);
		}

		protected override void DoUndo()
		{
			_value.Undo(Item);
		}

		private readonly CommandPropertyValue _value;
	}
}
