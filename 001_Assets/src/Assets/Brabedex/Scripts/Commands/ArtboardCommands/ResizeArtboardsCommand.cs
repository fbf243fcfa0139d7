/*
 * Undoable resize of a symbol's artboards. Each direction sets the workspace artboard size and
 * container offset, copies the children offset onto every item directly under the symbol root, and
 * stores the size in the symbol's properties. Undo applies the initial size with the negated
 * container offset. SetKeepSelection lets callers override the selection behaviour.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public class ResizeArtboardsCommand : Command
	{
		private readonly Symbol _symbol;
		private readonly SizeAndOffset _initialSize;
		private readonly SizeAndOffset _newSize;
		private readonly Vector2 _containerOffset;
		private bool _keepSelection = true;

		protected override bool KeepSelection => _keepSelection;

		public ResizeArtboardsCommand(Workspace workspace, Symbol symbol, SizeAndOffset initialSize, SizeAndOffset newSize, Vector2 containerOffset) : base(workspace)
		{
			_symbol = symbol;
			_initialSize = initialSize;
			_newSize = newSize;
			_containerOffset = containerOffset;
		}

		public void SetKeepSelection(bool value)
		{
			_keepSelection = value;
		}

		protected override void DoExecute()
		{
			Resize(_newSize, _containerOffset);
		}

		private void Resize(SizeAndOffset sizeAndOffset, Vector2 containerOffset)
		{
			Workspace.SetArtboardSize(sizeAndOffset, containerOffset);
			foreach (ItemNode child in _symbol.Root.Node.Children)
			{
				child.Item.ChildrenOffset = sizeAndOffset.ChildrenOffset;
			}

			_symbol.Properties.ArtboardSize = (SerializableVector2)sizeAndOffset.Size;
		}

		protected override void DoUndo()
		{
			// For example, an offset of (10,0) applied on execute becomes (-10,0) on undo.
			Resize(_initialSize, -_containerOffset);
		}
	}
}
