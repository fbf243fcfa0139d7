/*
 * Edits a movement-type property with a drag combo box. When the user picks a type, the handler
 * may first leave bindings editing. It then either writes the value directly or, for container
 * types, runs a workspace command that puts the selection into a scroll group and shows a
 * notification. Values coming from the item are pushed back into the combo box by
 * OnItemValueChanged. SetValue writes through the base ChangeValue path and then raises
 * ChangeEvent for listeners.
 */
using System;
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using global::Brabedex.Scripts.Commands;
using UnityEngine;
using MovementType = Assets.Brabedex.Scripts.Movement.MovementType;
using Workspace = Assets.Brabedex.Scripts.UI.Workspace;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Properties
{
	public class DragPropertyView : EditorPropertyBase
	{
		public DragComboBox ComboBox { get; private set; }

		public event Action<DragPropertyView> ChangeEvent;

		protected override void Awake()
		{
			base.Awake();
			// The combo box must be among this object's children, because the handler is attached
			// here in Awake.
			ComboBox = GetComponentInChildren<DragComboBox>();
			ComboBox.SelectedItemChangeEvent += OnComboboxSelectedItemChange;
		}

		/// <summary>
		/// There are four outcomes. A container type with several items selected groups them all. A
		/// container type on a single item that has children only sets the value. A container type
		/// on a single item without children groups that item, with a message naming it. Any other
		/// type only sets the value.
		/// </summary>
		private void OnComboboxSelectedItemChange(ButtonComboBox obj)
		{
			bool willGroup = ComboBox.SelectedType.Value.IsContainerType();
			// This runs before the branches below, so bindings editing is left even when grouping
			// follows.
			TryExitBindings();
			if (willGroup && Workspace.Selection.SelectedItems.Count > 1)
			{
				GroupItems("To enable scroll items have been added to a group");
			}
			else if (willGroup)
			{
				ItemBase first = Workspace.Selection.SelectedItems.First().Item;
				if (first.HasChildren)
				{
					SetValue(ComboBox.SelectedType);
				}
				else
				{
					// FormatThis puts the item's name in place of the {0} in the message.
					string message = "To enable scroll {0} has been added to a group".FormatThis(first.ItemName);
					GroupItems(message);
				}
			}
			else
			{
				SetValue(ComboBox.SelectedType);
			}
		}

		/// <summary>
		/// Bindings editing ends only when all four conditions hold: bindings are being edited, the
		/// new type is Static, this property's name equals the current axis's scroll axis name, and
		/// the binding's current item is part of the selection.
		/// </summary>
		private void TryExitBindings()
		{
			Workspace workspace = Workspace;
			if (workspace.IsEditingBindings
				&& ComboBox.SelectedType == MovementType.Static
				&& PropertyName == workspace.Bindings.CurrentAxis.GetScrollAxisName()
				&& workspace.Selection.SelectedItems.Contains(workspace.Bindings.CurrentItem.Selectable))
			{
				workspace.ExecuteCommand(new ExitBindingsCommand(workspace), false);
			}
		}

		private void GroupItems(string message)
		{
			Workspace.NotificationView.Show(message, true);
			Command command;
			// One selected item uses the single-item grouping command; any other count uses the
			// multi-item one.
			if (Workspace.Selection.SelectedItems.Count == 1)
			{
				command = new GroupOneItemToScrollCommand(Workspace, ComboBox.SelectedType.Value, PropertyName);
			}
			else
			{
				command = new GroupToScrollItemsCommand(Workspace, ComboBox.SelectedType.Value, PropertyName);
			}
			Workspace.ExecuteCommand(command, false);
		}

		public void SetValue(MovementType? value)
		{
			ChangeValue(value);
			// ChangeEvent is raised only after the value has been passed to PropertiesView.
			ChangeEvent.Dispatch(this);
		}

		protected override void OnItemValueChanged()
		{
			// The cast needs Value to be null or a MovementType.
			ComboBox.SelectedType = (MovementType?) Value;
		}
	}
}
