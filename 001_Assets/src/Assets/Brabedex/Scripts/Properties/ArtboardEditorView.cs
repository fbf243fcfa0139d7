/*
 * Artboard editor panel that, on each refresh, shows the default-artboard control only when the
 * workspace is at the root and exactly one item is edited.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ArtboardEditorView : EditorView
	{
		protected override void Awake()
		{
			base.Awake();
			_defaultProperty = this.GetComponent<ArtboardHomeEditorView>("DefaultProperty");
		}

		private ArtboardHomeEditorView _defaultProperty;
		
		public override void RefreshAll()
		{
			base.RefreshAll();
			_defaultProperty.IsVisible = PropertiesView.Workspace.Current.IsRoot && PropertiesView.Items.Count == 1;
		}
	}
}
