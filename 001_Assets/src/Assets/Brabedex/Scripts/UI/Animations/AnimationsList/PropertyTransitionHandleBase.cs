/*
 * Shared base for the timeline bars of a row. The bar's x is its start, and the local x of the
 * right EasingBorder child is its width; SizeToDuration and DurationToSize convert between pixels
 * and seconds through TransitionConstants.PixelsInSecond. Awake finds the panel, row view and list
 * view among the parents, so subclasses must call base.Awake before using them. Setting Width
 * moves the right border and then calls OnWidthChange, which subclasses override to resize and
 * realign themselves. During a drag, the subclass's TrySnap runs unless a skip-snap key is held.
 */
using Assets.Brabedex.Scripts.Commands.Transitions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Tweens;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.Texts;
using Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView;
using Brabedex.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
    public abstract class PropertyTransitionHandleBase : DragAndDropper
    {
        protected EasingBorder RightBorder { get; private set; }

        public Workspace Workspace
        {
            get { return AnimationPanel.Workspace; }
        }

        public AnimationsPanel AnimationPanel { get; private set; }

        public TransitionsListView.PropertyTransitionView View { get; private set; }

        public TransitionsListView.PropertyTransitionsListView ListView { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            AnimationPanel = GetComponentInParent<AnimationsPanel>();
            RightBorder = this.GetComponentInChildren<EasingBorder>("EasingBorderRight");
            View = GetComponentInParent<TransitionsListView.PropertyTransitionView>();
            ListView = GetComponentInParent<TransitionsListView.PropertyTransitionsListView>();
        }

        public float PositionOnTimeline
        {
            // Start of the bar in pixels; divide by PixelsInSecond for seconds.
            get { return RectTransform.localPosition.x; }
        }

        public float Duration
        {
            // A Width of 1.5 * PixelsInSecond reads as a Duration of 1.5, and setting 1.5 sets
            // that Width.
            get { return SizeToDuration(Width); }
            set { Width = DurationToSize(value); }
        }

        public float Width
        {
            // Width is the right border's local x, not the rect size. The setter moves the border,
            // redraws it and then lets the subclass react.
            get { return RightBorder.RectTransform.localPosition.x; }
            set
            {
                RightBorder.RectTransform.localPosition = RightBorder.RectTransform.localPosition.Change(value);
                RightBorder.FixVisuals();
                OnWidthChange();
            }
        }

        protected virtual void OnWidthChange()
        {
        }

        public float SizeToDuration(float size)
        {
            return size / TransitionConstants.PixelsInSecond;
        }

        public float DurationToSize(float value)
        {
            return value * TransitionConstants.PixelsInSecond;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // While the workspace drag key is held, the drag start goes up the parent hierarchy
            // and this bar does not move.
            if (!AnimationPanel.Workspace.IsDraggingPressed)
                base.OnBeginDrag(eventData);
            else
            {
                this.ExecuteParentHierarchy(eventData, ExecuteEvents.beginDragHandler);
            }
        }

        protected override void OnDrag()
        {
            base.OnDrag();
            // Snapping is skipped while any SkipSnapKeys key is held. After a snap, the bar is
            // pushed back to 0 if the snap moved it left of the timeline start.
            if (!ControlsConstants.SkipSnapKeys.IsAnyKey())
            {
                TrySnap();
                if (RectTransform.localPosition.x < 0)
                    RectTransform.SetLocalPosition(0);
            }
        }

        protected abstract void TrySnap();

        protected override void SetTargetPosition(Vector2 position)
        {
            base.SetTargetPosition(position);
        }
    }
}
