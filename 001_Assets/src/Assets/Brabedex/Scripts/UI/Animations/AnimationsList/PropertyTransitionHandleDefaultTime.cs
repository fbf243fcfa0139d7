/*
 * Bar for a transition's default length. Both drag axes are turned off in Awake, so the bar never
 * moves as a whole and only its right border can be dragged. While dragging, the rect follows the
 * border and the border is held at x ≥ 0. On release, the new Duration and the old DefaultDuration
 * are sent as a ChangeTransitionDefaultDurationCommand. Setting Data reads DefaultDuration into
 * Width.
 */
using Assets.Brabedex.Scripts.Commands.Transitions;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
    public class PropertyTransitionHandleDefaultTime : PropertyTransitionHandleBase
    {
        private AnimationPropertyListData _data;

        public AnimationPropertyListData Data
        {
            get { return _data; }
            set
            {
                _data = value;

                Refresh();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Vertical = false;
            Horizontal = false;

            RightBorder.EndDragEvent += OnBorderDragEnd;
            RightBorder.DragEvent += OnBorderDrag;
        }

        private void OnBorderDrag()
        {
            RefreshSize();
            if (RightBorder.RectTransform.localPosition.x < 0)
                RightBorder.RectTransform.SetLocalPosition(0f);
        }

        private void OnBorderDragEnd(DragAndDropperBase obj)
        {
            // The old value comes from the data and the new value from the bar's Width in seconds.
            var command = new ChangeTransitionDefaultDurationCommand(Workspace, Data.ArtboardTransition, Data.ArtboardTransition.DefaultDuration,
                Duration);
            Workspace.ExecuteCommand(command, false);
        }

        private void Refresh()
        {
            // Null Data leaves the bar as it was.
            if (Data != null)
                Width = DurationToSize(Data.ArtboardTransition.DefaultDuration);
        }

        protected override void OnWidthChange()
        {
            base.OnWidthChange();
            RefreshSize();
        }

        /// <summary>
        /// This bar has no snap targets.
        /// </summary>
        protected override void TrySnap()
        {
        }

        private void RefreshSize()
        {
            // The rect size is kept equal to the right border's x, so the visible bar always ends
            // at the border.
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Width);
        }
    }
}
