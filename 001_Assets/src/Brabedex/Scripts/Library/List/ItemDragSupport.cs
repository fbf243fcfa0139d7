/*
 * Drags a new workspace item from the library onto the drawing board. InitDrag builds the item,
 * frames it and parents it to the workspace drag area. Update then keeps the item under the cursor
 * at the current zoom, and switches the target manager on or off as the cursor enters or leaves
 * the board background. Dropped either hands the item to the target artboard, destroys it, or
 * leaves it to the drop target that accepted it, and it always clears the drag state.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.Library.List
{
    public abstract class ItemDragSupport<TItem> : DragSupport<TItem> 
        where TItem: Item
    {
        private RectangleFrame _frame;
        /// <summary>
        /// True while the cursor is over the board background. It changes only through
        /// RefreshDropEnabled after the drag starts, so the target manager is toggled once per change.
        /// </summary>
        private bool _isDropEnabled;

        private RectTransform DragArea => Workspace.DragArea;

        protected abstract Workspace Workspace { get; }

        protected override void InitDrag(PointerEventData eventData)
        {
            Data = InstantiateItem();
            _frame = RectangleFrame.AddTo(Data.RectTransform);
            Data.transform.SetParent(DragArea, false);

            EnableTargetManager();
            _isDropEnabled = true;
            UpdatePosition();
        }

        protected abstract TItem InstantiateItem();

        private void EnableTargetManager()
        {
            Workspace.TargetManager.Enable(Workspace.SelectedArtboard);
        }

        public void Update()
        {
            if (IsDragged)
                UpdatePosition();
        }

        private void UpdatePosition()
        {
            var artboardRect = Workspace?.Background?.RectTransform;

            if (artboardRect != null)
            {
                var isMouseOver = artboardRect.ContainsCurrentMousePoint();
                RefreshDropEnabled(isMouseOver);

                var scale = Workspace.ScrollableContainer.Zoom;
                // Keeps the item's center under the cursor at the current zoom: with zoom 2 and
                // CenterOffset (50, 30), the item is placed at the mouse point minus (100, 60).
                Data.LocalPosition = DragArea.GetLocalMousePosition() - Data.CenterOffset * scale;
                Data.LocalScale = new Vector3(scale, scale, 1);
            }
        }

        private void RefreshDropEnabled(bool isEnabled)
        {
            if (_isDropEnabled != isEnabled)
            {
                _isDropEnabled = isEnabled;
                if (_isDropEnabled)
                {
                    EnableTargetManager();
                }
                else
                {
                    Workspace.TargetManager.Disable();
                }
            }
        }

        public override void Dropped(bool success)
        {
            // No drop target accepted the item but the cursor is over the board, so the item goes
            // to the artboard picked by the target manager.
            if (_isDropEnabled && !success)
            {
                var targetArtboard = Workspace.TargetManager.TargetArtboard.GetComponent<ArtboardDropSupport>();
                targetArtboard.Drop(Data);
            }

            if (!_isDropEnabled && !success)
            {
                Data.Destroy();
            }

            _frame.gameObject.Destroy();

            Data = null;
            RefreshDropEnabled(false);
            base.Dropped(success);
        }
    }
}
