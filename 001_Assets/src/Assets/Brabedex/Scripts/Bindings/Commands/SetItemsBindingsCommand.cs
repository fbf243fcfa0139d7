/*
 * Binds property values for several items at the captured scroll position. Every item other than
 * the scroll item gets an ItemBindingsHolder. The scroll item's own values are not bound; they go
 * through its properties holder directly, both when values are applied and when they are undone.
 */
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using System.Linq;
using System.Collections.Generic;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class SetItemsBindingsCommand : BindingCommand, IPropertiesChangeCommand
    {
	    private readonly List<ItemBindingsHolder> _holders;
	    private readonly ItemPropertiesHolderBase _scrollItemHolder;

		public SetItemsBindingsCommand(Workspace workspace, Rectangle scrollItem, Axis axis, ItemPropertiesHolderBase[] properties)
            : base(workspace, scrollItem, axis)
	    {
		    _holders = properties
			    .Where(p => p.Item != scrollItem)
			    .Select(p => new ItemBindingsHolder(Bindings, ScrollValue, p.Item, p.Values.ToArray())).ToList();

		    // Null when the scroll item is not among the given items, in which case the
		    // null-conditional calls below skip it. If the scroll item appears more than once,
		    // only the first entry is used.
		    _scrollItemHolder = properties.FirstOrDefault(p => p.Item == scrollItem);
	    }

	    protected override void DoExecute()
			{
				foreach (var holder in _holders)
					holder.Apply();

				_scrollItemHolder?.Apply(Workspace);
				Workspace.Bindings.Refresh();
			}

			protected override void DoUndo()
			{
				foreach (var holder in _holders)
					holder.Undo();

				_scrollItemHolder?.Undo(Workspace);
				Workspace.Bindings.Refresh();
			}

		public void SetNewValues(CommandPropertyValue[] values)
		{
			_scrollItemHolder?.SetNewValuesOffset(values);
			_scrollItemHolder?.RefreshPreview(Workspace);

			// Each holder matches the incoming values to its own properties by name.
			foreach (var holder in _holders)
				holder.SetNewValues(values, Workspace);

			Workspace.Bindings.ApplyCurrentThumbPosition();
		}

		public void SetNewValues(ItemBase item, params CommandPropertyValue[] values)
		{

			if (_scrollItemHolder != null && item == _scrollItemHolder.Item)
			{
				_scrollItemHolder.SetNewValuesOffset(values);
				return;
			}

			// First throws InvalidOperationException when the item is neither the scroll item nor
			// held by any holder.
			var holder = _holders.First(h => (h.Item == item));
			holder.SetNewValues(values, Workspace);
		}
	}
}
