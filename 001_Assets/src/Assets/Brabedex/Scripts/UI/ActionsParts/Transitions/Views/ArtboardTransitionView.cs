/*
 * Draws a transition between two artboards as a line with an arrowhead at the target. Each
 * position update asks TransitionViewUtils for start, end, distance and facing directions between
 * the source and target rectangles. It then moves this view's own rect a short way along the line
 * from the start. The line runs from that point to the end. After the base update it places the
 * incoming arrow at the end, and selection state is forwarded to the line.
 */
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views.Lines;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Utils;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    [ResourcesPath("Prefabs/UI/Actions/ArtboardTransitionView")]
    public class ArtboardTransitionView : ArtboardTransitionViewBase
    {
        private TransitionLine _line;
        private RectTransform _arrowIn;

        /// <summary>
        /// Both offsets are read from the TransitionsConfig asset on every access, so edits to the
        /// asset apply at the next position update.
        /// </summary>
        private float Offset => ResourceScriptaleObject<TransitionsConfig>.Instance.ArtboardOffset;
        private float OrthoOffset => ResourceScriptaleObject<TransitionsConfig>.Instance.ArtboardStartEndOffset;

        public TransitionPosition PositionData { get; private set; }

        public static ArtboardTransitionView Instantiate(Workspace workspace, ArtboardTransition transition)
        {
            // Spawned under the temporary objects container and initialized there; only afterwards
            // is it reparented to the transitions container without keeping its world position.
            ArtboardTransitionView transitionView = ResourcesSingleton<ArtboardTransitionView>.Instantiate(workspace.RootLayer.TempObjectsContainer);
            transitionView.Initialize(workspace, transition);
            transitionView.RectTransform.SetParent(workspace.Transitions.RectTransform, false);
            return transitionView;
        }

        public ArtboardTransition ArtboardTransition => (ArtboardTransition) Transition;
        protected RectTransform TargetRectTransform => ArtboardTransition.Target.RectTransform;

        protected override void Awake()
        {
            base.Awake();
            _line = GetComponentInChildren<TransitionLine>();
            _arrowIn = (RectTransform)transform.Find("ArrowIn");
        }
        
        protected override void OnSelectedChange()
        {
            _line.IsSelected = IsSelected;
        }

        protected override void DoUpdatePosition()
        {
            // OrthoOffset is passed to the position helper, which returns Start, End, Direction,
            // Distance and FaceDirection for this pair of rectangles.
            PositionData = TransitionViewUtils.GetArtboardRelativePosition(Workspace,
                    ArtboardTransition.Source.RectTransform, TargetRectTransform, OrthoOffset);

            var scaledOffset = Offset * CanvasUtil.PixelSize;
            // Clamped to half the distance so the icon never passes the midpoint; e.g. Offset 30
            // with pixel size 1 and Distance 40 gives min(30, 20) = 20.
            var endSide = MathExtensions.Min(scaledOffset, PositionData.Distance / 2);
            // Direction is normalized so endSide is a true distance along the line, independent of
            // Direction's length.
            var start = PositionData.Start + PositionData.Direction.normalized * endSide;
            RectTransform.SetPositionXY(start);
            
            // The line begins at the shifted start, under the icon, not at the raw Start point.
            _line.SetPoints(start, PositionData.End, PositionData.FaceDirection);
            base.DoUpdatePosition();
            // The arrow is placed after the base update, using the same End and FaceDirection as
            // the line's end.
            TransitionViewUtils.PositionThumb(_arrowIn, PositionData.End, PositionData.FaceDirection);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
        }
    }
}
