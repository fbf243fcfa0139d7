/*
 * Undoable change of the current symbol's artboard size, applied with a zero children offset. The
 * old size is captured at construction. SetNewValue re-targets and applies the new size in place,
 * and a later undo still reverts to that captured size.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public class ChangeArtboardsSizeCommand : Command
	{
		private Vector2 _size;
		private readonly Vector2 _oldSize;

		public ChangeArtboardsSizeCommand(Workspace workspace, Vector2 size) : base(workspace)
		{
			_size = size;
			_oldSize = (Vector2)Workspace.Current.Properties.ArtboardSize;
		}

		protected override void DoExecute()
		{
			ApplySize(_size);
		}

		private void ApplySize(Vector2 size)
		{
			Workspace.SetArtboardSize(new SizeAndOffset(size, Vector2.zero), null);
		}

		protected override void DoUndo()
		{
			ApplySize(_oldSize);
		}

		public void SetNewValue(Vector2 newValue)
		{
			_size = newValue;
			ApplySize(_size);
		}
	}
}
