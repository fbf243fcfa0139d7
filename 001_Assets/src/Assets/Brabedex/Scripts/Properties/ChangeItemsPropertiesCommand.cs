/*
 * Undoable command that spans several items, each with its own holder of property values; execute
 * and undo hand the workspace to every holder in turn.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ChangeItemsPropertiesCommand : Command, IPropertiesChangeCommand
	{
		public ChangeItemsPropertiesCommand(Workspace workspace, params ItemPropertiesHolderBase[] properties) : base(workspace)
		{
			Properties = properties;
		}

	    protected override void DoExecute()
		{
			foreach (var holder in Properties) {
                holder.Apply(Workspace);
			}
		}

		protected override void DoUndo()
		{
			foreach (var holder in Properties) {
                holder.Undo(Workspace);
			}
		}

		/// <summary>
		/// Passes the values to every holder's SetNewValuesOffset and refreshes its preview, so an
		/// already executed command can follow a continuing edit.
		/// </summary>
		public void SetNewValues(CommandPropertyValue[] values)
		{
			foreach (var holder in Properties) {
				holder.SetNewValuesOffset(values);
                holder.RefreshPreview(Workspace);
			}
		}

        /// <summary>
        /// Updates only the holder for the given item and skips the preview refresh. First throws
        /// if no holder belongs to that item.
        /// </summary>
        public void SetNewValues(ItemBase item, params CommandPropertyValue[] values)
        {
            Properties.First(h => h.Item == item).SetNewValuesOffset(values);
        }

		protected readonly ItemPropertiesHolderBase[] Properties;
	}
}
