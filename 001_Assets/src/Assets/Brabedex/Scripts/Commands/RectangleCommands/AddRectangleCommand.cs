/*
 * Undoable creation of a randomly coloured rectangle. On execute it is inserted after a chosen
 * sibling, or else into a given parent, or else into the artboard. Execute then sets unit scale
 * and the stored position, and selects the item only on the first run.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Externals.Mokus.UnityUtils.Utils;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Commands.RectangleCommands
{
	public class AddRectangleCommand : ArtboardCommand
	{
		private Vector2? _localPositon;
		private readonly ItemBase _addAfter;
		private readonly ItemBase _parent;

		public Item Item { get; private set; }

		public AddRectangleCommand(Workspace workspace, Artboard artboard, Vector2? position = null) : base(workspace, artboard)
		{
			Item = Instantiate();
			var selected = Workspace.Selection.SelectedItems.FirstOrDefault()?.Item;
			// A selected artboard is not used as a sibling, so the item falls through to the
			// command's artboard.
			_addAfter = selected is Artboard ? null : selected;
			_localPositon = position ?? WorkspaceUtil.GetInsertPosition(Workspace, Item);
		}

		public AddRectangleCommand(Workspace workspace, ItemBase parent, ItemBase addAfter, Vector2 position) : base(workspace, parent.ParentArtboard)
		{
			Item = Instantiate();
			_parent = parent;
			_addAfter = addAfter;
			_localPositon = position;
		}

		/// <summary>
		/// Overridable so subclasses can create a different item. It runs inside both constructors,
		/// before the constructor body assigns _parent and _addAfter.
		/// </summary>
		protected virtual Item Instantiate()
		{
			var rectangle = Rectangle.Instantiate(Workspace, null);
			rectangle.Color = (SerializableColor)ColorUtil.RandomColor();
			return rectangle;
		}

		protected override void DoExecute()
		{
			if (_addAfter != null)
			{
				var index = _addAfter.Parent.IndexOf(_addAfter);
				_addAfter.Parent.AddChildAt(Item, index + 1, false);
			}
			else if (_parent != null)
			{
				_parent.AddChild(Item, false);
			}
			else
			{
				Artboard.AddChild(Item, false);
			}

			Item.LocalScale = Vector2.one;
			if (_localPositon.HasValue)
			{
				Item.LocalPosition = _localPositon.Value;
			}

			if (!WasUndone)
			{
				Workspace.Selection.Select(Item.Selectable);
			}
		}

		protected override void DoUndo()
		{
			// Saves the current position so that redo puts the item back where it was, including
			// any move made after insertion.
			_localPositon = Item.LocalPosition;
			Item.Remove(Workspace);
			Workspace.RefreshPreview();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Item?.Destroy();
		}
	}
}
