/*
 * The assets panel: lists the document's media resources. Selecting an asset clears the
 * workspace's selection, so the delete key then deletes the selected assets and the items that
 * use them; the context menu updates them from their changed original files.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Commands.Assets;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Library
{
    public class AssetsView : TreeViewCustom<AssetsViewComponent, TreeViewItem>
    {
        public Workspace Workspace { get; private set; }

        /// <summary>
        /// Built fresh on each read, mapping every selected node back to its resource.
        /// </summary>
        private List<MediaResource> SelectedResources => SelectedNodes.Select(n => n.Resource()).ToList();

        protected override void Awake()
        {
            base.Awake();
            // Takes the first Workspace found under this object's root.
            Workspace = transform.root.GetComponentInChildren<Workspace>();
            // Starts empty; nodes arrive only through the media manager events wired in Start.
            Nodes = new ObservableList<TreeNode<TreeViewItem>>();
            OnSelectObject.AddListener(OnSelectAsset);
        }

        public override void Start()
        {
            base.Start();
            // Add, remove and clear each mirror one change of the media manager into Nodes.
            Workspace.MediaManager.AddResourceEvent += OnAddResource;
            Workspace.MediaManager.RemoveResourceEvent += OnRemoveResource;
            Workspace.MediaManager.ClearEvent += OnClear;
            Workspace.Selection.SelectionChangeEvent += OnWorkspaceSelectionChange;
        }

        public override void Update()
        {
            base.Update();
            // Deletes only with at least one asset selected and the workspace's hotkeys not
            // blocked.
            if (ControlsConstants.DeleteKeys.IsAnyKeyDown() && SelectedIndicies.Count > 0 && !Workspace.Selection.IsHotkeysBlocked)
            {
                DeleteSelectedAssets();
            }
        }

        public bool IsSelected(TreeNode<TreeViewItem> node)
        {
            return SelectedNodes.Contains(node);
        }

        public void SelectNode(TreeNode<TreeViewItem> node)
        {
            // A node with no entry in DataSource is ignored.
            int index = DataSource.FindIndex(n => n.Node == node);
            if (index >= 0)
            {
                Select(index);
            }
        }

        public void UpdateSelectedAssets()
        {
            Workspace.ExecuteCommand(new UpdateAssetsCommand(Workspace, SelectedResources));
        }

        public void DeleteSelectedAssets()
        {
            // The resources are taken before DeselectAll, which would otherwise empty the
            // selection they come from.
            var resources = SelectedResources;
            DeselectAll();
            Workspace.ExecuteCommand(new DeleteAssetsCommand(Workspace, resources));
        }

        private void OnSelectAsset(int index)
        {
            // Together with OnWorkspaceSelectionChange this keeps the two selections apart:
            // choosing an asset clears the workspace's selection.
            Workspace.Selection.ClearSelection();
        }

        private void OnWorkspaceSelectionChange()
        {
            // Only a non-empty workspace selection deselects the assets, so the clearing done in
            // OnSelectAsset leaves the new asset selection alone.
            if (!Workspace.Selection.IsEmpty)
            {
                DeselectAll();
            }
        }

        private void DeselectAll()
        {
            foreach (int index in SelectedIndicies)
            {
                Deselect(index);
            }
        }

        private void OnAddResource(MediaResource resource)
        {
            // Adding the resource's own node lets SelectedResources read the resource back through
            // Resource().
            Nodes.Add(resource.Node);
        }

        private void OnRemoveResource(MediaResource resource)
        {
            Nodes.Remove(resource.Node);
        }

        private void OnClear()
        {
            Nodes.Clear();
        }
    }
}
