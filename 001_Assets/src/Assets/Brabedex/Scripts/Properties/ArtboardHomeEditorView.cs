/*
 * Toggle that makes the edited artboard the workspace's default. When the user switches it on, it
 * runs a SetDefaultArtboardCommand for the first edited item and stops the toggle from taking
 * clicks. When the value is applied by code, the toggle takes clicks only while it is off, so a
 * home artboard cannot be unticked by hand.
 */
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ArtboardHomeEditorView : BoolEditorView
	{
		protected override void Awake()
		{
			base.Awake();
			_canvasGroup = this.GetComponent<CanvasGroup>("Toggle");
			PropertyName = ItemProperty.IsHome.ToString();
		}

		protected override void OnToggleChanged(bool value)
		{
			if (!IsChangingValue) {
				if (value) {
					var artboard = (Artboard)PropertiesView.Items.First();
					var command = new SetDefaultArtboardCommand(Workspace, artboard);
					PropertiesView.Workspace.ExecuteCommand(command);
					_canvasGroup.blocksRaycasts = false;
				}
				return;
			}
			_canvasGroup.blocksRaycasts = !value;
		}

		private CanvasGroup _canvasGroup;
	}
}
