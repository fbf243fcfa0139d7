/*
 * Handles drops between rows of the hierarchy tree. CanReceiveDrop finds the visible row nearest
 * the pointer and decides which side of it the pointer is on. It then moves the DropTarget line
 * into that gap, indented by nesting level, and shows the line only if every dragged item may be
 * placed there. Drop repeats the nearest-row search, turns the result into an InsertPosition and
 * passes the items to NodePositionChangedEvent, whose subscribers do the move. Per-row
 * HierarchyNodeDropSupport components delegate to this class when the pointer is near a row edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.Data;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Root = global::Brabedex.Scripts.UI.Layers.Root;

namespace Assets.Brabedex.Scripts.UI.Hierarchy
{
    [RequireComponent(typeof (TreeView))]
    public class HierarchyDropSupport : BehaviourBase, IDropSupport<HierarchyDragData>
    {
        private TreeView source;

        public TreeView Source
        {
            get
            {
                if (source == null)
                {
                    source = GetComponent<TreeView>();
                }

                return source;
            }
        }

        public Root Root { get; private set; }

        /// <summary>
        /// CanReceiveDrop sets this from the drop check; Drop and DropCanceled reset it to false.
        /// </summary>
        public bool IsDropTargetVisible
        {
            get { return _dropTarget.gameObject.activeSelf; }
            set { _dropTarget.gameObject.SetActive(value); }
        }

        private Image _dropTarget;
        private RectTransform _listRectTransform;
        /// <summary>
        /// Captured in Start; its x is the left edge used for level-0 rows.
        /// </summary>
        private Vector3 _initialDropTargetPosition;
        /// <summary>
        /// The last computed marker position, applied by UpdateDropTarget.
        /// </summary>
        private Vector2 _dropTargetPosition;

        protected override void Awake()
        {
            base.Awake();
            Root = GetComponentInParent<Root>();
            _dropTarget = this.GetComponentInChildren<Image>("DropTarget");
            IsDropTargetVisible = false;
            // Rows are positioned inside the TreeView container, so pointer positions are
            // converted into this rect's local space.
            _listRectTransform = Source.Container.transform.ToRectTransform();
        }

        protected override void Start()
        {
            base.Start();
            _initialDropTargetPosition = _dropTarget.rectTransform.localPosition;
        }

        public bool CanReceiveDrop(HierarchyDragData data, PointerEventData eventData)

        {
            // For artboard-only drags every top-level node that has children is collapsed first,
            // so their children are hidden from the nearest-row search.
            if (data.IsArtboardsOnly)
            {
                CollapseArtboards();
            }

            return PositionItemDrop(data, eventData);
        }

        private bool PositionItemDrop(HierarchyDragData data, PointerEventData eventData)
        {
            int direction;
            var target = PositionDrop(data, eventData, out direction);
            bool result;
            if (target != null)
            {
                // A target counts as closed when it is collapsed or has no children; a null Nodes
                // list counts as having none.
                var isTargetClosed = !target.Node.IsExpanded || target.Node.Nodes == null || target.Node.Nodes.IsEmpty();

                // Every dragged item must pass; a single refusal rejects the whole drop.
                result = data.Items.TrueForAll(i => CanDropItem(i, target, direction, isTargetClosed));
            }
            else
            {
                result = false;
            }

            // The marker is shown exactly when the drop is allowed.
            IsDropTargetVisible = result;
            return result;
        }

        /// <summary>
        /// Allows a drop when the pointer is at or above the row (direction +1) or the row is
        /// closed, and only if the row's parent accepts the item. For example, direction -1 on an
        /// expanded row that has children is refused.
        /// </summary>
        private bool CanDropItem(ItemBase item, TreeViewComponent target, float direction, bool isTargetClosed)
        {
            // The new parent is the target row's parent, because the items go next to the row, not
            // into it.
            var newParent = target.Node.Item().Parent;

            return (direction > 0 ||
                isTargetClosed) && newParent.CanBeParent(item);
        }

        private void CollapseArtboards()
        {
            foreach (var node in Source.Nodes)
            {
                if (node.Nodes != null && !node.Nodes.IsEmpty())
                {
                    node.IsExpanded = false;
                }
            }
        }

        private TreeViewComponent PositionDrop(HierarchyDragData data, PointerEventData eventData, out int direction)
        {
            Vector2 mousePosition;
            var target = GetClosestVisibleItem(eventData, out direction, out mousePosition);

            // Hovering the row that is being dragged yields no target, so the drop is refused.
            if (target.Node.Item() != data.DraggingItem)
            {
                var y = (target.transform.localPosition.y) +
                    direction*(Source.GetDefaultItemHeight()/2 + Source.GetItemSpacingY()/2);

                // Indents from the initial x by PaddingPerLevel per nesting level; for example,
                // level 2 with a padding of 15 adds 30.
                _dropTargetPosition = new Vector2(_initialDropTargetPosition.x + target.PaddingPerLevel * GetLevel(target.Node), y);
                UpdateDropTarget();
            }
            else
            {
                target = null;
            }

            return target;
        }

        private void UpdateDropTarget()
        {
            if (IsDropTargetVisible)
            {
                _dropTarget.transform.localPosition = Vector3.zero;
                _dropTarget.transform.localPosition = _dropTargetPosition;
                // Moved to the last sibling so the marker draws over the rows.
                _dropTarget.transform.SetAsLastSibling();
            }

        }

        /// <summary>
        /// Reapplied in both Update and LateUpdate, so a visible marker ends each frame at the
        /// stored position.
        /// </summary>
        public void Update()
        {
            UpdateDropTarget();
        }

        public void LateUpdate()
        {
            UpdateDropTarget();
        }

        /// <summary>
        /// Counts ancestors minus one. A node directly under the root is level 0 and its child is
        /// level 1; for that child the loop runs twice, taking level from -1 to 1.
        /// </summary>
        private int GetLevel(TreeNode<TreeViewItem> node)
        {
            var level = -1;

            while (node.Parent != null)
            {
                level++;
                node = node.Parent;
            }


            return level;
        }

        private TreeViewComponent GetClosestVisibleItem(PointerEventData eventData, out int direction,
            out Vector2 mousePosition)
        {
            var mousePositionInList = _listRectTransform.ScreenPointToLocal(eventData.position);
            // Picks the visible row whose local y is nearest to the pointer's y, ignoring x.
            var closest = source.GetVisibleComponents().MinBy(c => (c.transform.localPosition.y - mousePositionInList.y).Abs());
            var d = closest.Element.transform.localPosition.y;
            // The result is -1 when the row's y is above the pointer and +1 when the pointer is at
            // or above the row.
            direction = (d > mousePositionInList.y) ? -1 : 1;
            mousePosition = mousePositionInList;
            return closest.Element;
        }

        public void Drop(HierarchyDragData data, PointerEventData eventData)
        {
            // The reorder happens only when ProcessIfNotInBindings returns true; the marker is
            // hidden either way.
            if (Root.Workspace.ProcessIfNotInBindings("Can't change layers order while in binding mode"))
            {
                int direction;
                Vector2 mousePosition;
                var closest = GetClosestVisibleItem(eventData, out direction, out mousePosition);
                // The parent is taken from the nearest row's tree parent, which is the same parent
                // that CanDropItem checked.
                var newParentNode = closest.Node.Parent.ItemNode();
                var insertBefore = GetInsertBefore(data, closest.Node.Item(), newParentNode, direction);

                ChangePosition(data, insertBefore);
            }

            IsDropTargetVisible = false;
        }

        private InsertPosition GetInsertBefore(HierarchyDragData data, ItemBase closest, ItemNode parentNode,
            int directionInList)
        {
            if (data.DraggingItem is Artboard)
            {
                directionInList *= -1; //  workaround for UIWidgets problem with not reversed artboards list in treeView
            }

            // For direction +1 the items are inserted before the closest row's next sibling that
            // is not selected; otherwise they go directly before the closest row.
            var item = directionInList > 0 ? closest.NextNotSelectedSibling() : closest;

            var result = new InsertPosition(parentNode.Item, item);
            return result;
        }

        /// <summary>
        /// Raised by ChangePosition with the items to move and their destination; subscribers
        /// perform the actual reorder.
        /// </summary>
        public event Action<List<ItemBase>, InsertPosition> NodePositionChangedEvent;

        public void ChangePosition(HierarchyDragData data, InsertPosition insertPosition)
        {
            // The dragged items are mapped to their Selectable and reduced with GetRootItems
            // before the event is dispatched.
            var rootItems = data.Items.Select(i => i.Selectable).ToList().GetRootItems();

            NodePositionChangedEvent.Dispatch(rootItems, insertPosition);
        }

        public void DropCanceled(HierarchyDragData data, PointerEventData eventData)
        {
            IsDropTargetVisible = false;
        }
    }
}
