/*
 * The pivot handle of an item's focus view: dragging it moves the item's pivot (its anchor) and
 * keeps the item in place. Unless the skip snap key is held, the pivot snaps to the item's
 * centre, corners and side middles when it comes near them, also when the key is released
 * before the drag ends. The change is recorded as one transformation of the focus view's resizer.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Transformations.Rotate
{
    public class AnchorDragAndDropper : DragAndDropper, IPointerDownHandler
    {
        private const float SnapDistance = 5;

        private FocusView _focusView;

        private Item Item => (Item) _focusView.ItemBase;

        protected override void Awake()
        {
            base.Awake();
            _focusView = GetComponentInParent<FocusView>();
        }

        public new void Update()
        {
            base.Update();
            if (!IsDragging && _focusView.ItemBase != null)
            {
                transform.position = _focusView.ItemBase.RectTransform.position;
            }
        }

        // Taken here, the press doesn't go on to the focus view, whose workspace would select or move the item.
        public void OnPointerDown(PointerEventData eventData)
        {
        }

        protected override void StartDrag(Vector2 pressPosition)
        {
            base.StartDrag(pressPosition);
            _focusView.Resizer.StartTransformation(pressPosition);
        }

        protected override void SetTargetPosition(Vector2 position)
        {
            base.SetTargetPosition(position);
            MovePivot();
        }

        protected override void OnEndDrag()
        {
            MovePivot();
            base.OnEndDrag();
            _focusView.Resizer.EndTransformation();
        }

        private void MovePivot()
        {
            RectTransform itemTransform = Item.RectTransform;
            Rect rect = itemTransform.rect;
            Vector2 local = itemTransform.InverseTransformPoint(transform.position);
            if (!ControlsConstants.SkipSnapKeys.IsAnyKey())
            {
                local = Snap(local, rect);
            }
            var pivot = new Vector2(
                rect.width != 0 ? (local.x - rect.xMin) / rect.width : itemTransform.pivot.x,
                rect.height != 0 ? (local.y - rect.yMin) / rect.height : itemTransform.pivot.y);
            Item.SetAnchorKeepPosition(pivot);
            transform.position = itemTransform.position;
        }

        private static Vector2 Snap(Vector2 local, Rect rect)
        {
            for (int x = 0; x <= 2; x++)
            {
                for (int y = 0; y <= 2; y++)
                {
                    var point = new Vector2(rect.xMin + rect.width * x / 2, rect.yMin + rect.height * y / 2);
                    if ((point - local).magnitude <= SnapDistance)
                    {
                        return point;
                    }
                }
            }
            return local;
        }
    }
}
