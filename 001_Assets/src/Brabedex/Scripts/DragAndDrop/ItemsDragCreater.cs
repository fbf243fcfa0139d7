/*
 * Drags a newly created item with the pointer, then drops or discards it on release. StartDrag
 * moves the item into the root's drag area. Each Update then follows the mouse and keeps the
 * target manager enabled while the pointer is over the workspace background. Once the main button
 * is released, the item goes to the target artboard's drop support or is destroyed.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.Layers;

namespace Brabedex.Scripts.DragAndDrop
{
    public class ItemsDragCreater : RectTransformBehaviour
    {
        private Workspace _workspace;
        private Root _root;

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponent<Workspace>();
            _root = GetComponentInParent<Root>();
        }

        private Item _draggingItem;
        private bool _isDropEnabled;
        public bool IsDragged { get { return _draggingItem != null; } }

        public void StartDrag(Item item)
        {
            if(IsDragged)
            {
                // Only one item can be dragged at a time.
                throw new Exception("Already dragging an item");
            }
            _draggingItem = item;
            // World position is kept so the item does not jump when moved into the drag area.
            _draggingItem.RectTransform.SetParent(_root.DragArea, true);
        }

        public void Update()
        {
            if(IsDragged)
            {
                UpdatePosition();
                TryDrop();
            }
        }

        private void TryDrop()
        {
            if(IsDragged && !ControlsConstants.MainButton.IsPressed())
            {
                if(_isDropEnabled)
                {
                    // A release over the background drops onto the target manager's current
                    // artboard; elsewhere the item is destroyed.
                    _workspace.TargetManager.TargetArtboard.GetComponent<ArtboardDropSupport>().Drop(_draggingItem);
                }
                else
                {
                    _draggingItem.Destroy();
                }
                _draggingItem = null;
                // Clearing the drag state also disables the target manager.
                RefreshDropEnabled(false);
            }
        }

        private void EnableTargetManager()
        {
            _workspace.TargetManager.Enable(_workspace.SelectedArtboard, null);
        }

        private void UpdatePosition()
        {
            var isDropEnabled = _workspace.Background.RectTransform.ContainsCurrentMousePoint();
            RefreshDropEnabled(isDropEnabled);
            var zoom = _workspace.ScrollableContainer.Zoom;
            // The item sits at the mouse minus CenterOffset times zoom; e.g. mouse (300,200),
            // offset (50,20), zoom 2 gives (200,160). Its scale matches the zoom.
            _draggingItem.LocalPosition = _root.DragArea.GetLocalMousePosition() - _draggingItem.CenterOffset * zoom;
            _draggingItem.LocalScale = new UnityEngine.Vector3(zoom, zoom, 1);
        }

        private void RefreshDropEnabled(bool isEnabled)
        {
            // The target manager is toggled only when the state changes, not every frame; enabling
            // aims it at the selected artboard.
            if (_isDropEnabled != isEnabled)
            {
                _isDropEnabled = isEnabled;
                if (_isDropEnabled)
                    EnableTargetManager();
                else _workspace.TargetManager.Disable();
            }
        }
    }
}
