/*
 * Context menu for one artboard. It borrows the workspace's shared menu entries, and when it opens
 * it makes its own artboard container the workspace selection, so the shared commands act on that
 * artboard.
 */
using Brabedex.Scripts.UI.ContextMenu;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class ArtboardContextMenu : WorkspaceItemContextMenuBase
    {
        private Containers.ArtboardEditContainer _artboardContainer;
        
        /// <summary>
        /// Both overrides read from _artboardContainer, so they are valid only after Awake has run.
        /// </summary>
        protected override Assets.Brabedex.Scripts.UI.Workspace Workspace => _artboardContainer.Workspace;
        protected override Assets.Brabedex.Scripts.WorkspaceItems.ItemBase Item => _artboardContainer.Artboard;

        protected override void Awake()
        {
            base.Awake();
            _artboardContainer = GetComponent<Containers.ArtboardEditContainer>();
        }

        protected override void Start()
        {
            base.Start();
            // Start relies on Awake having set _artboardContainer, because Workspace is read
            // through it.
            Add(Workspace.SharedContextMenu.Copy);
            Add(Workspace.SharedContextMenu.Cut);
            Add(Workspace.SharedContextMenu.PasteHere);
            Add(Workspace.SharedContextMenu.Duplicate);
            Add(Workspace.SharedContextMenu.Insert);
        }

        public override void ShowContextMenu(PointerEventData eventData, bool isHierarchyClick)
        {
            base.ShowContextMenu(eventData, isHierarchyClick);
        }
        protected override void OnContextMenuShow()
        {
            base.OnContextMenuShow();
            // The selection is set before RefreshPaste, so the paste entry is refreshed with this
            // artboard already selected.
            Workspace.SelectedContainer = _artboardContainer;
            Workspace.SharedContextMenu.RefreshPaste();
        }
    }
}
