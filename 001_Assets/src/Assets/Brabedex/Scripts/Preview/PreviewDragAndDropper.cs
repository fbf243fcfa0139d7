/*
 * Keeps the preview panel inside the screen while it is dragged. Each target position from the
 * base drag logic goes through FixPosition, which clamps it in screen space and converts it back
 * to the parent's local space. The dragged transform belongs to the PreviewPanel, dragging is
 * ignored in full screen, and the panel calls the public FixPosition after resizes and scale
 * changes.
 */
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Preview
{
    public class PreviewDragAndDropper : DragAndDropper
    {
        private static readonly Vector2 PivotDirection = new Vector2(1, -1);
        private const float SnapDistance = 10;

        private PreviewPanel _previewPanel;
        protected override RectTransform DraggingTransform => _previewPanel.RectTransform;

        private RectTransform DragingContainer => (RectTransform) DraggingTransform.parent;

        protected override void Awake()
        {
            base.Awake();
            _previewPanel = GetComponentInParent<PreviewPanel>();
        }

        protected override void Start()
        {
            base.Start();
            // Pushing x to float.MaxValue makes the clamp pin the panel to the right screen edge
            // when it starts.
            _previewPanel.RectTransform.localPosition = FixPosition(_previewPanel.RectTransform.localPosition.Change(x: float.MaxValue));
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (!_previewPanel.States.IsFullScreen)
            {
                base.OnBeginDrag(eventData);
            }
        }

        public void FixPosition()
        {
            DraggingTransform.localPosition = FixPosition(DraggingTransform.localPosition);
        }

        protected override void SetTargetPosition(Vector2 position)
        {
            position = FixPosition(position);
            base.SetTargetPosition(position);
        }

        private Vector2 FixPosition(Vector2 position)
        {
            Vector2 dragingPosition = DragingContainer.LocalToScreenPoint(position);
            Vector2 dragingArea = DraggingTransform.GetScreenBounds().size;
            Vector2 screenSize = RectTransform.ScreenSize();

            // x stays between 0 and the screen width minus the panel width, and y stays between
            // the panel height and the screen height minus the top margin. For example, a
            // 1920-wide screen and a 400-wide panel limit x to 0..1520.
            Vector2 fixedDragingPosition = new Vector2(
                                                       dragingPosition.x.Clamp(0, screenSize.x - dragingArea.x),
                                                       dragingPosition.y.Clamp(dragingArea.y, screenSize.y - _previewPanel.TopMargin));

            if (fixedDragingPosition != dragingPosition)
            {
                position = DragingContainer.ScreenPointToLocal(fixedDragingPosition);
            }

            return position;
        }
    }
}
