/*
 * Drags items on the artboard from the item's focus view. A pointer drag is handed to the topmost
 * selected item, or it duplicates the item when the duplicate keys are held. While dragging, each
 * target position is locked to an axis if asked, rounded, applied and snapped. The other selected
 * items follow by the same world offset through an `ItemsMover`. When the drag ends, the mover
 * records a change only if the item really moved and the drag wasn't muted.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ItemDragAndDropper : PointerPressDragAndDropper
    {
        private const float StartDragTime = 0.5f;

        private ItemFocusView _focusView;
        /// <summary>
        /// Created lazily because the workspace is reached through the container, which may not be
        /// set up in `Awake`.
        /// </summary>
        private ItemsMover _itemsMover;
        /// <summary>
        /// Set by callers such as `ItemEditContainer.StartDrag` so the drag's end does not record a
        /// move change.
        /// </summary>
        private bool _muteChangeCommand;
        private ItemBase _initialParent;
        private Artboard _targetParent;
        private Vector2 _initialGlobalPosition;

        public List<ItemPositionHolder> MovedItems { get; private set; }
        private ItemEditContainer ItemContainer => _focusView.ItemContainer;

        protected override RectTransform DraggingTransform => ItemContainer.RectTransform;

        protected override void Awake()
        {
            base.Awake();
            _focusView = GetComponent<ItemFocusView>();
        }

        private void EnsureItemsMoverCreated()
        {
            if (_itemsMover == null)
            {
                _itemsMover = new ItemsMover(ItemContainer.Workspace);
            }
        }

        /// <summary>
        /// Only the main button starts a drag, and never while the focus view is non-interactive,
        /// for example during text editing.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!_focusView.Interactable || eventData.button != ControlsConstants.MainButton)
            {
                return;
            }

            base.OnPointerDown(eventData);
        }

        /// <summary>
        /// Disabling ends any drag in progress, so workspace flags and the target manager are
        /// reset.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            EndDrag();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
        }

        public void Update()
        {
            EnsureItemsMoverCreated();

            // Ends the drag as soon as the left button is no longer held, even if no pointer-up
            // event arrives.
            if (IsDragging && !MouseButton.Left.IsPressed())
            {
                EndDrag();
            }

            base.Update();

            if (IsDragging)
            {
                ItemContainer.Workspace.Measurement.ShowDefaultMeasurement(ItemContainer.Item, ItemContainer.Workspace.TargetArtboard);
                // The offset is measured in world space from the drag's start. For example,
                // starting at (200,50) and now at (230,40) gives an offset of (30,-10), which is
                // passed to the mover.
                Vector2 offset = ItemContainer.Item.WorldPosition - _initialGlobalPosition;
                _itemsMover.Update(offset);
            }
        }

        /// <summary>
        /// The press starts no drag on this dragger itself. The drag is handed to the topmost
        /// selected item, so dragging a child moves its selected parent, or a copy is created when
        /// the duplicate keys are held.
        /// </summary>
        protected override void StartDrag(Vector2 pressPosition)
        {
            CancelDrag();
            Item item = (Item)ItemContainer.Item.GetTopSelected();

            if (ControlsConstants.DragDuplicateKeys.IsAnyKey())
            {
                ItemContainer.Workspace.CopyPaste.DuplicateAndDrag(item, pressPosition);
            }
            else
            {
                if (!ItemContainer.Workspace.IsSelectionDisabled)
                {
                    item.GetComponent<ItemEditContainer>().FocusView.DragAndDropper.ForceDrag(false, pressPosition);
                }
            }
        }

        /// <summary>
        /// Calls the base `StartDrag` directly, skipping the redirect above. It then stores the
        /// mute flag and start position, hides the handles, starts the mover and turns on drop
        /// targets for this artboard.
        /// </summary>
        public void ForceDrag(bool muteChangeCommand, Vector2 pressPosition)
        {
            base.StartDrag(pressPosition);
            _muteChangeCommand = muteChangeCommand;
            _initialGlobalPosition = ItemContainer.Item.WorldPosition;
            _focusView.IsTransformVisible = false;
            EnsureItemsMoverCreated();
            _itemsMover.Start();
            ItemContainer.Workspace.IsDraggingItem = true;
            ItemContainer.Workspace.TargetManager.Enable(null, ItemContainer.Artboard);
            ItemContainer.Workspace.Transitions.Hide();
        }

        /// <summary>
        /// Axis lock comes first, then rounding to whole units, then snapping. Snapping can still
        /// move the item off the rounded value unless the skip-snap keys are held.
        /// </summary>
        protected override void SetTargetPosition(Vector2 position)
        {
            position = TryLockToAxis(position);
            position = position.Round();
            ItemContainer.Item.LocalPosition = position;

            if (!ControlsConstants.SkipSnapKeys.IsAnyKey())
            {
                ItemContainer.SnapAndShowGuides();
            }
        }

        /// <summary>
        /// Keeps only the larger part of the movement from the drag start. Example: start
        /// (100,100), pointer (130,110) gives the vector (30,10), so y is dropped and the result is
        /// (130,100). When both parts are equal, x is dropped and the move is vertical.
        /// </summary>
        private Vector2 TryLockToAxis(Vector2 position)
        {
            if (ControlsConstants.LockToAxis.IsAnyKey())
            {
                Vector2 vector = position - (Vector2)InitialDragPosition;

                if (Mathf.Abs(vector.x) > Mathf.Abs(vector.y))
                {
                    vector.y = 0;
                }
                else
                {
                    vector.x = 0;
                }

                position = (Vector2)InitialDragPosition + vector;
            }

            return position;
        }

        protected override void OnEndDrag()
        {
            base.OnEndDrag();
            _focusView.IsTransformVisible = true;
            // A change counts only when the drag isn't muted and the item ended farther than
            // `MinMovementDifference` from where it started. A drag of a few pixels back to the
            // start records nothing.
            bool changed = !_muteChangeCommand && !ItemContainer.Item.LocalPosition.FuzzyEquals((Vector2)InitialDragPosition, WorkspaceConstants.MinMovementDifference);

            MovedItems = _itemsMover.End(changed, ItemContainer.Workspace.TargetArtboard);

            ItemContainer.Workspace.IsDraggingItem = false;
            ItemContainer.Workspace.TargetManager.Disable();
            ItemContainer.Workspace.Transitions.TryShow();
        }
    }

}
