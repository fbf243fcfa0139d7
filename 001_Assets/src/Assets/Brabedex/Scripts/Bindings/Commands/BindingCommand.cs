/*
 * Base for commands that write bindings of an item's properties at the scroll position the scroll
 * item had when the command was created. The position and axis are fixed at that moment, so
 * execute and undo hit the same spot even if the user scrolls afterwards.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public abstract class BindingCommand : Command
	{
		protected readonly int ScrollValue;
		protected readonly Axis Axis;
		protected readonly Item ScrollItem;

		protected BindingCommand(Workspace workspace, Rectangle scrollItem, Axis axis)
			: base(workspace)
		{
			ScrollValue = (int) scrollItem.Scroller.GetScroll(axis).Round();
			Axis = axis;
			ScrollItem = scrollItem;
		}

		/// <summary>
		/// Looked up again from the scroll item and axis on every access.
		/// </summary>
		protected ItemBindings Bindings => ScrollItem.GetBindings(Axis);

		protected void SetBinding(ItemBase item, CommandPropertyValue property, out object oldValue) =>
			BindingUtil.SetBinding(Bindings, ScrollValue, item, property, out oldValue);

		protected void UndoBinding(ItemBase item, CommandPropertyValue property, object oldValue) =>
			BindingUtil.UndoBinding(Bindings, ScrollValue, item, property, oldValue);
	}
}
