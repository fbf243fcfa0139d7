/*
 * Sits on each hierarchy row and turns a pointer drag on that row into either a workspace scroll
 * or an item drag. On pointer down, and again when a drag begins, it checks
 * ControlsUtil.IsDraggingWorkspace; if that is set, it starts the parent's ManualScroller.
 * Otherwise OnBeginDrag selects the row if it is not already selected and passes its workspace
 * item to HierarchyDragSupport.StartDrag, which then runs the drag by polling the mouse.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.Hierarchy
{
    public class HierarchyItemDragSupport : BehaviourBase, IDragHandler, IBeginDragHandler, IPointerDownHandler,
        IPointerUpHandler
    {
        private HierarchyDragSupport _dragSupport;
        private TreeView _treeView;
        private HierarchyViewComponent _view;

        protected override void Awake()
        {
            _dragSupport = GetComponentInParent<HierarchyDragSupport>();
            _treeView = GetComponentInParent<TreeView>();
            _view = GetComponent<HierarchyViewComponent>();
        }

        /// <summary>
        /// True when this row's node is among the TreeView's selected items.
        /// </summary>
        private bool IsSelected
        {
            get { return _treeView.SelectedItems.Contains(i => i.Node == _view.Node); }
        }

        #region IDragHandler Members

        /// <summary>
        /// Kept so that the event system treats this object as a drag handler and sends it
        /// OnBeginDrag; the drag itself is driven by HierarchyDragSupport.Update.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
        }

        #endregion

        #region IBeginDragHandler Members

        public void OnBeginDrag(PointerEventData eventData)
        {
            if(StartManualScroll())
            {
                return;
            }

            // A row that is dragged while unselected is selected first, so the drag includes it.
            if (!IsSelected)
            {
                _treeView.Select(_view.Index);
            }

            _dragSupport.StartDrag(_view.WorkspaceItem);
        }

        private bool StartManualScroll()
        {
            var isDraggingWorkspace = ControlsUtil.IsDraggingWorkspace;
            if (isDraggingWorkspace)
            {
                // Scrolls with the workspace drag button if that button is held, otherwise with
                // the main button.
                var button = ControlsConstants.WorkspaceDragButton.IsPressed() ? ControlsConstants.WorkspaceDragButton : ControlsConstants.MainButton;
                _dragSupport.ManualScroller.StartScroll(button);
            }

            return isDraggingWorkspace;
        }

        #endregion

        #region IPointerDownHandler Members

        /// <summary>
        /// Lets a workspace drag start scrolling the list from the press itself, before any drag
        /// threshold is passed.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            StartManualScroll();
        }

        #endregion

        #region IPointerUpHandler Members

        public void OnPointerUp(PointerEventData eventData)
        {
        }

        #endregion
    }
}
