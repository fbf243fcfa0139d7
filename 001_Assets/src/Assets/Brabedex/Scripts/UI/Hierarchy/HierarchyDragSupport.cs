/*
 * Runs a hierarchy drag that is started from code rather than by the event system. StartDrag,
 * called by a row's HierarchyItemDragSupport, copies the tree selection in list order into Data,
 * shows the HierarchyDragView and calls OnBeginDrag. From then on Update polls the left mouse
 * button every frame: it forwards OnDrag while the button is held and OnEndDrag once it is
 * released, which clears _isDragging and hides the view. Workspace is reached through the tree's
 * HierarchyDropSupport, so that component must sit on the TreeView found in Awake.
 */
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using System.Linq;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.Hierarchy
{
    public class HierarchyDragSupport : DragSupport<HierarchyDragData>, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Polled in Update; the drag ends on the first frame when this button is neither down nor
        /// pressed.
        /// </summary>
        private static readonly MouseButton DragMouseButton = MouseButton.Left;

        public Workspace Workspace
        {
            get { return _dropSupport.Root.Workspace; }
        }

        public ScrollRectManualScroller ManualScroller { get; private set; }

        private RectTransform _rectTransform;
        private TreeView _treeView;
        private static readonly Vector3 AdditionalOffset = new Vector3(-5f, 5f, 0);
        private HierarchyDragView _dragView;
        private HierarchyDropSupport _dropSupport;
        /// <summary>
        /// True from StartDrag until OnEndDrag; Update does nothing while it is false.
        /// </summary>
        private bool _isDragging;

        public void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _treeView = GetComponentInParent<TreeView>();
            // The drag view is a sibling object, not a child, so hiding it does not deactivate
            // this component.
            _dragView = this.GetComponentInSibling<HierarchyDragView>(false);
            _dropSupport = _treeView.GetComponent<HierarchyDropSupport>();

            ManualScroller = this.GetComponent<ScrollRectManualScroller>("ScrollRect");
        }

        public void StartDrag(ItemBase draggingItem)
        {
            _isDragging = true;
            _dragView.IsVisible = true;

            //  workaround for correct checking of selected items on Windows.

            var selectedIndices = _treeView.SelectedIndicies;
            // Pairs SelectedIndicies[i] with SelectedItems[i] by position, so both lists must have
            // the same count. The index is stored in each node item's Value so that the sort below
            // can order the items as the list shows them.
            for (var i = 0; i < _treeView.SelectedItems.Count; i++)
            {
                _treeView.SelectedItems[i].Node.Item.Value = selectedIndices[i];
            }

            // Example: if the items at indices 4 and 1 are selected, their Values are 4 and 1, and
            // the list comes out as the item at 1 followed by the item at 4.
            var selectedItems = _treeView.SelectedItems.OrderBy(i => i.Node.Item.Value)
                .Select(t => t.Node.Item()).ToList();
            Data = new HierarchyDragData(draggingItem, selectedItems);

            _dragView.Data = Data.Items;
            OnBeginDrag(CreatePointerEventData());
        }

        public void Update()
        {
            if (_isDragging)
            {
                var pointerEventData = CreatePointerEventData();
                // The mouse is polled here because this drag was started from code, not from a
                // pointer event.
                if (DragMouseButton.IsDown() || DragMouseButton.IsPressed())
                {
                    OnDrag(pointerEventData);
                }
                else
                {
                    OnEndDrag(pointerEventData);
                }
            }
        }

        private static PointerEventData CreatePointerEventData()
        {
            return new PointerEventData(EventSystem.current)
            {
                position = Input.mousePosition
            };
        }

        /// <summary>
        /// Overridden with no body, so nothing runs here if the base class calls it; StartDrag
        /// prepares Data instead.
        /// </summary>
        protected override void InitDrag(PointerEventData eventData)
        {
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);

            // Moves the view by the gap between its world-rect centre and the mouse in canvas
            // space. For example, a centre of (100, 50) and a mouse at (130, 40) give a shift of
            // (30, -10), which puts the centre on the pointer.
            var center = _dragView.RectTransform.GetWorldRect().center;
            var mousePosition = CanvasUtil.ScreenToCanvas(Input.mousePosition);
            var move = mousePosition - center;
            _dragView.RectTransform.position += (Vector3) move;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            // Cleared before the base call, so the next Update no longer polls the mouse.
            _isDragging = false;
            base.OnEndDrag(eventData);
            HideDragInfo();
        }

        private void HideDragInfo()
        {
            _dragView.IsVisible = false;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // The base drag is not started while the workspace reports IsDraggingPressed.
            if (Workspace.IsDraggingPressed)
            {
                return;
            }

            base.OnBeginDrag(eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
