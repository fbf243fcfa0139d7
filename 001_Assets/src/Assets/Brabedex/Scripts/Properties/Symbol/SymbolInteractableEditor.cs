/*
 * Boolean editor that, after switching off, warns through the notification view when any selected
 * symbol instance's symbol has transitions.
 */
using System.Linq;

namespace Assets.Brabedex.Scripts.Properties.Symbol
{
	public class SymbolInteractableEditor : BoolEditorView
	{
		protected override void OnToggleChanged(bool value)
		{
			base.OnToggleChanged(value);
			// The cast assumes every selected item is a SymbolItem.
			if (!value && Workspace
				    .Selection
				    .SelectedItems
				    .Any(s => ((Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem.SymbolItem)s.Item).SymbolData.GetSymbol().HasTransitions))
			{
				Workspace.NotificationView.Show("Symbol instance set as not interactable. Internal transitions will not execute", true);
			}
		}
	}
}
