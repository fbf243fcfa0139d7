/*
 * Width and height editor for artboards that resizes through a single command for each continuous
 * edit.
 */
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ArtboardSizeEditorView : ProportionalFloatEditor
	{
		protected override void OnEditorValueChanged(float value)
		{
			SetValueSilent(value);
			Lock.GetValues(this);
			float width = Lock.GetProperty(ItemProperty.Width);
			float height = Lock.GetProperty(ItemProperty.Height);
			var size = new Vector2(width, height);
			// The first change of an edit creates and executes a resize command, and later changes
			// only update that command. OnEditorChangeEnd clears it, so the next edit starts a new
			// undo step.
			if (_command == null) {
				_command = new ChangeArtboardsSizeCommand(Workspace, size);
				Workspace.ExecuteCommand(_command);
			} else {
				_command.SetNewValue(size);
			}
		}

		protected override void OnEditorChangeEnd()
		{
			_command = null;
		}

		private ChangeArtboardsSizeCommand _command;
	}
}
