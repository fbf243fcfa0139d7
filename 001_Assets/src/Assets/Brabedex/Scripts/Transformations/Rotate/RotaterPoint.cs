/*
 * A corner handle of an item's focus view that rotates the item around its pivot; with the lock
 * to axis key held the angle goes in steps of 45 degrees. The angle is the pointer's whole turn, summed
 * from move to move, so a full circle rotates by 360 degrees. The rotation is recorded as one
 * transformation of the focus view's resizer.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Transformations.Rotate
{
    public class RotaterPoint : TransformationPoint, IPointerDownHandler
    {
        private const float SnapAngle = 45;

        private FocusView _focusView;
        private Item _item;
        private float _initialRotation;
        private float _lastAngle;
        private float _turn;

        protected override void Awake()
        {
            base.Awake();
            _focusView = GetComponentInParent<FocusView>();
        }

        // Taken here, the press doesn't go on to the focus view's drag and drop, which would move the item.
        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            _item = (Item) _focusView.ItemBase;
            _initialRotation = _item.Rotation;
            _lastAngle = GetPointerAngle(eventData.pressPosition);
            _turn = 0;
            _focusView.Resizer.StartTransformation(eventData.pressPosition);
            OnDrag(eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            float angle = GetPointerAngle(eventData.position);
            _turn += Mathf.DeltaAngle(_lastAngle, angle);
            _lastAngle = angle;
            float rotation = _initialRotation + _turn;
            if (ControlsConstants.LockToAxis.IsAnyKey())
            {
                rotation = Mathf.Round(rotation / SnapAngle) * SnapAngle;
            }
            _item.Rotation = rotation;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            _focusView.Resizer.EndTransformation();
        }

        private float GetPointerAngle(Vector2 screenPoint)
        {
            Vector3 world;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(_item.RectTransform, screenPoint, null, out world);
            Vector3 offset = world - _item.RectTransform.position;
            return Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
        }
    }
}
