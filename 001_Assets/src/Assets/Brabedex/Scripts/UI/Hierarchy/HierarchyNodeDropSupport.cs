/*
 * Handles drops onto a single hierarchy row and splits them by pointer height. Within
 * BorderDropOffset of the row's top or bottom edge, the drop is passed to the tree-level
 * HierarchyDropSupport as a reorder between rows. Anywhere else it makes this row's item the new
 * parent. DropState keeps the row's highlight image and its view's IsDropState in step, and Drop
 * and DropCanceled clear it.
 */
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Hierarchy
{
    [RequireComponent(typeof (TreeViewComponent))]
    public class HierarchyNodeDropSupport : BehaviourBase, IDropSupport<HierarchyDragData>
    {
        private TreeViewComponent source;

        public TreeViewComponent Source
        {
            get
            {
                if (source == null)
                {
                    source = GetComponent<TreeViewComponent>();
                }

                return source;
            }
        }

        private WorkspaceItems.ItemBase Item
        {
            get { return Source.Node.Item(); }
        }

        /// <summary>
        /// The distance, in the row's local units, within which the pointer counts as being on an
        /// edge.
        /// </summary>
        public float BorderDropOffset = 10;

        private bool _dropState;

        private Image _selection;
        private HierarchyDropSupport _treeDropSupport;
        private RectTransform _rectTransform;

        /// <summary>
        /// Acts only when the value changes, switching the Selection image and the view's drop look
        /// on or off together.
        /// </summary>
        public bool DropState
        {
            get { return _dropState; }
            set
            {
                if (_dropState != value)
                {
                    _dropState = value;
                    _view.IsDropState = value;
                    _selection.enabled = _dropState;
                }
            }
        }

        private HierarchyViewComponent _view;

        protected override void Awake()
        {
            base.Awake();
            _selection = this.GetComponentInChildren<Image>("Selection");
            _selection.enabled = false;
            _treeDropSupport = GetComponentInParent<HierarchyDropSupport>();
            _rectTransform = GetComponent<RectTransform>();
            _view = GetComponent<HierarchyViewComponent>();
        }

        /// <summary>
        /// Example: for a row rect from -15 to 15 with an offset of 10, pointer y 8 (7 from the
        /// top) counts as an edge, and y 0 (15 from both edges) counts as the middle.
        /// </summary>
        private bool IsMouseCloseToEdge()
        {
       		var mousePosition = _rectTransform.GetLocalMousePosition();
        	return (_rectTransform.rect.yMax - mousePosition.y).Abs() < BorderDropOffset ||
        		(_rectTransform.rect.yMin - mousePosition.y).Abs() < BorderDropOffset;
        }

        public bool CanReceiveDrop(HierarchyDragData data, PointerEventData eventData)
        {
            var result = false;

            if (IsMouseCloseToEdge())
            {
                // On an edge the tree decides and shows its marker, and this row drops its
                // highlight.
                result = _treeDropSupport.CanReceiveDrop(data, eventData);
                DropState = false;
            }
            else
            {
                // In the middle the tree marker is hidden, and this row's item must accept every
                // dragged item as a child.
                _treeDropSupport.DropCanceled(data, eventData);
                result = data.Items.TrueForAll(i => Item.CanBeParent(i));
                DropState = result;
            }

            return result;
        }

        public void Drop(HierarchyDragData data, PointerEventData eventData)
        {
            if (_view.Workspace.ProcessIfNotInBindings("Can't change layers order while in binding mode"))
            {
                if (IsMouseCloseToEdge())
                {
                    // Re-checked at drop time because the check both places the marker and decides
                    // whether the drop is allowed.
                    if (_treeDropSupport.CanReceiveDrop(data, eventData))
                    {
                        _treeDropSupport.Drop(data, eventData);
                    }
                }
                else
                {
                    // A null child list is replaced with an empty one, so the node has a child
                    // list before the items are moved under it.
                    if (Source.Node.Nodes == null)
                    {
                        Source.Node.Nodes = new ObservableList<TreeNode<TreeViewItem>>(true);
                    }

                    // Only the parent is given here, unlike the two-argument form used for
                    // reordering between rows.
                    _treeDropSupport.ChangePosition(data, new InsertPosition(Source.Node.Item()));
                }
            }

            // Cleared on every path, including when binding mode blocks the drop.
            _treeDropSupport.IsDropTargetVisible = false;
            DropState = false;
        }


        public void DropCanceled(HierarchyDragData data, PointerEventData eventData)
        {
            DropState = false;
            _treeDropSupport.DropCanceled(data, eventData);
        }
    }
}
