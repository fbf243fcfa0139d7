/*
 * Gives an artboard item its editor behaviour: it tracks whether the item is selected and shows
 * resize handles only for selected, unlocked items. It keeps the item's snap points and parent
 * artboard bounds up to date as properties change, and forwards pointer presses to parent objects.
 * Dragging is run by the focus view's drag-and-dropper, and `StartDrag` returns a task that
 * finishes when that drag ends. A resize starts by taking a snapshot of the item's transform in
 * `OnTransformStart`. `OnTransformEnd` then pairs that snapshot with the new values and any
 * shifted children, so the whole resize goes through `PropertiesChanger` as a single change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.Transformations;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Events.Listeners;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Containers.Edit;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.UI.ContextMenu;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ItemEditContainer : EditContainerBase, ISelectable, IRectTransform, ISelectableProvider, IPointerDownHandler, IPointerUpHandler, IRectTransformDimensionChange
    {
        /// <summary>
        /// Transform captured when a resize starts, so `GetResizeChanges` can record the before and
        /// after values; it stays unset until the first resize.
        /// </summary>
        private ItemTransform _initialTransform;
        private bool _isSelected;
        /// <summary>
        /// Holds a value only while a drag started through `StartDrag` is running, and is null
        /// otherwise.
        /// </summary>
        private TaskCompletionSource<bool> _dragCompletionSource;
        private ItemSnapPoints _snapPoints;
        private ItemBoxCollider _collider;

        public new ItemFocusView FocusView => (ItemFocusView)base.FocusView;

        public bool IsFullCoverSelect => false;

        public Item Item { get; private set; }

        ItemBase ISelectable.Item => Item;

        public Artboard Artboard => Item.ParentArtboard;

        public ArtboardEditContainer ArtboardContainer => Artboard.Container();

        public ItemNode Node => Item.Node;

        public bool IsEditingBindings
        {
            set => FocusView.IsEditingBindings = value;
        }

        public ISelectable Selectable => this;

        public WorkspaceItemContextMenuBase ContextMenu => FocusView.ContextMenu;

        /// <summary>
        /// The equality check stops repeated refreshes. `RefreshSelection` pushes the value to the
        /// node, and if the node reports it back through `OnSelectionChanged`, the check ends the
        /// loop there.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (IsSelected != value)
                {
                    _isSelected = value;
                    RefreshSelection();
                }
            }
        }

        /// <summary>
        /// Locking an item also deselects it. The refresh runs even when the item was already
        /// deselected, because handle visibility also depends on the lock.
        /// </summary>
        private void OnLockedChange(ItemBase item)
        {
            if (Item.IsLocked)
            {
                IsSelected = false;
            }
            RefreshSelection();
        }

        /// <summary>
        /// Shows the handles only for a selected, unlocked item, mirrors the state onto the node,
        /// and lets the box collider recompute whether its hit area is on.
        /// </summary>
        protected virtual void RefreshSelection()
        {
            FocusView.IsTransformVisible = IsSelected && !Item.IsLocked;
            Item.Node.IsSelected = IsSelected;
            _collider.RefreshColliderEnabled();
        }

        public bool StealChildFocus => true;
        public bool EnabledProperty;

        public bool IsEnabled
        {
            get => FocusView.IsEnabled;
            set
            {
                EnabledProperty = value;
                if (FocusView != null)
                {
                    FocusView.IsEnabled = value;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Runs before `Initialize(Workspace)`, so the item, its snap points and its collider
        /// already exist when the focus view events are wired up there.
        /// </summary>
        protected override void DoInitialize()
        {
            base.DoInitialize();
            Item = GetComponent<Item>();
            _snapPoints = new ItemSnapPoints(Item);
            Item.PropertyChangeEvent += OnPropertiesChange;
            Item.IsLockedChangeEvent += OnLockedChange;
            _collider = gameObject.ForceComponent<ItemBoxCollider>();
        }

        protected override void Start()
        {
            base.Start();
            FocusView.DragAndDropper.EndDragEvent += OnEndDrag;
        }

        /// <summary>
        /// Hands the press to the nearest handler in the parent chain, so containers above the item
        /// see presses that land on it.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerDownHandler);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>
        /// The drag is forced with the change command muted, and the returned task completes in
        /// `OnEndDrag`. For example, awaiting `StartDrag(p)` resumes once the drag-and-dropper
        /// raises `EndDragEvent`.
        /// </summary>
        public Task StartDrag(Vector2 pressPosition)
        {
            _dragCompletionSource = new TaskCompletionSource<bool>();
            FocusView.DragAndDropper.ForceDrag(true, pressPosition);
            return _dragCompletionSource.Task;
        }

        /// <summary>
        /// Drags started by the pointer leave the completion source null, so only drags started
        /// through `StartDrag` complete a task here.
        /// </summary>
        private void OnEndDrag(DragAndDropperBase obj)
        {
            if (_dragCompletionSource != null)
            {
                _dragCompletionSource.SetResult(true);
                _dragCompletionSource = null;
            }
        }

        public void OnRectTransformDimensionChange()
        {
        }

        /// <summary>
        /// A size or position change refreshes the snap points. That change, or a change to
        /// visibility, marks the parent artboard's bounds dirty so they are computed again. Items
        /// without a parent artboard skip the bounds step.
        /// </summary>
        private void OnPropertiesChange(ItemBase arg1, ItemPropertyData data)
        {
            bool isDimensionPropertyChanged = data.IsDimensionProperty();

            if (isDimensionPropertyChanged)
            {
                _snapPoints.TryRefresh();
            }

            if (Item.ParentArtboard != null)
            {
                if (isDimensionPropertyChanged || data.Name == ItemProperty.IsHidden.ToString())
                {
                    Item.ParentArtboard.Container().Bounds.SetDirty();
                }
            }
        }

        /// <summary>
        /// Destroys the separate focus view first, then only this component; the item's GameObject
        /// stays.
        /// </summary>
        protected override void DoDestroy()
        {
            Item.PropertyChangeEvent -= OnPropertiesChange;
            Item.IsLockedChangeEvent -= OnLockedChange;
            Item.Node.SelectionChangeEvent -= OnSelectionChanged;
            FocusView.Destroy();
            Destroy(this);
        }

        /// <summary>
        /// The focus view is updated to its final size before the changes are collected, so the
        /// recorded values match what is shown.
        /// </summary>
        private void OnTransformEnd(TransformationRect transformer)
        {
            FocusView.UpdateSizeAndPosition();
            Workspace.PropertiesChanger.ChangeProperties(GetResizeChanges(), true);
        }

        /// <summary>
        /// Builds the undoable list for one resize. Children are moved back by any pending
        /// `ChildrenOffset`, and each move is recorded. The offset is then cleared, and the item's
        /// own before/after snapshot is added last.
        /// </summary>
        private ItemPropertiesHolderBase[] GetResizeChanges()
        {
            List<ItemPropertiesHolderBase> changes = new List<ItemPropertiesHolderBase>();

            if (!Item.ChildrenOffset.FuzzyEqualsZero())
            {
                foreach (ItemNode child in Item.Node.Children)
                {
                    ItemPositionHolder beforeHolder = new ItemPositionHolder(child.Item);
                    // Example: with a `ChildrenOffset` of (5,-3), a child at (10,10) moves to
                    // (15,7), and its holder records both positions.
                    child.Item.LocalPosition += Item.ChildrenOffset;
                    beforeHolder.SaveNewValues();
                    changes.Add(beforeHolder);
                }
            }

            // Cleared on every resize, so the offset is never applied to children twice.
            Item.ChildrenOffset = Vector2.zero;

            changes.Add(_initialTransform);
            _initialTransform.SaveNewValues();

            return changes.ToArray();
        }

        /// <summary>
        /// Hooks the resize start and end events and the node's selection event. The node's
        /// selection then drives `IsSelected` instead of being set directly.
        /// </summary>
        public override void Initialize(Workspace workspace)
        {
            base.Initialize(workspace);
            FocusView.TransformStartEvent += OnTransformStart;
            FocusView.TransformEndEvent += OnTransformEnd;
            FocusView.gameObject.name = Item.ItemName;
            FocusView.Resizer.Initialize(this);
            Item.IsVisible = true;
            Item.Node.SelectionChangeEvent += OnSelectionChanged;
        }

        protected override Assets.Brabedex.Scripts.Focus.FocusView CreateFocusView(Workspace workspace)
        {
            return ItemFocusView.Instantiate(workspace, this);
        }

        public override void AddToArtboard()
        {
            base.AddToArtboard();
            FocusView.AddToArtboard();
            Item.Actions.Rebind(null);
        }

        public override void RemoveFromArtboard()
        {
            base.RemoveFromArtboard();
            FocusView.RemoveFromArtboard();
        }

        public override void OnAddToParent()
        {
            base.OnAddToParent();
            AddSnapPoints();
        }

        public void AddSnapPoints()
        {
            _snapPoints.AddToParent();
        }

        public override void OnRemoveFromParent()
        {
            base.OnRemoveFromParent();
            RemoveSnapPoints();
        }

        public void RemoveSnapPoints()
        {
            _snapPoints.RemoveFromParent();
        }

        protected override void OnPropertiesRestored(ItemBase obj)
        {
            base.OnPropertiesRestored(obj);
            _snapPoints.Refresh();
        }

        private void OnTransformStart(TransformationRect obj)
        {
            _initialTransform = Item.GetItemTransform();
        }

        private void OnSelectionChanged(ItemNode itemNode)
        {
            IsSelected = itemNode.IsSelected;
        }

        public void Move(Vector3 targetPosition)
        {
            RectTransform.localPosition = targetPosition;
        }

        /// <summary>
        /// Counts the pointer as over the item when it is inside the item's own rect or inside the
        /// focus view.
        /// </summary>
        public bool ContainsMousePointer()
        {
            if (!RectTransform.ContainsCurrentMousePoint())
            {
                FocusView.ContainsMousePointer();
            }
            return RectTransform.ContainsCurrentMousePoint() || FocusView.ContainsMousePointer();
        }

        public void Focus()
        {
            FocusView.Focus();
        }

        public virtual void Enter()
        {
        }

        /// <summary>
        /// Snaps against the workspace's target artboard while one is set as a component; otherwise
        /// it snaps against the item's parent.
        /// </summary>
        public void SnapAndShowGuides()
        {
            var targetArtboard = (Workspace.TargetArtboard as Component ?? Item.Parent);
            var snapContainer = targetArtboard.GetComponent<ISnapContainer>();
            _snapPoints.SnapAndShowGuides(snapContainer);
        }
    }

}
