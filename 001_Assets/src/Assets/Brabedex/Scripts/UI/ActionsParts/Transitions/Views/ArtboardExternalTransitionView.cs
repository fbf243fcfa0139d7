/*
 * Places a transition icon at the top-right corner of the artboard that contains the source item.
 * The icon is placed there rather than between two rectangles. The offset from that corner is
 * scaled by pixel size and icon scale, so it follows zoom. Clicking opens the shared transition
 * actions popup anchored on this view, and the view has no selection highlight of its own.
 */
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views.Lines;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Utils;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    [ResourcesPath("Prefabs/UI/Actions/ArtboardExternalTransitionView")]
    public class ArtboardExternalTransitionView : ArtboardTransitionViewBase
    {
        public ArtboardExternalTransition ArtboardTransition => (ArtboardExternalTransition) Transition;
        public override bool DeselectWithActions => true;

        public static ArtboardExternalTransitionView Instantiate(Workspace workspace, ArtboardExternalTransition transition)
        {
            // Created from the resources prefab directly under the workspace's transitions
            // container, then bound to the workspace and transition.
            ArtboardExternalTransitionView transitionView = ResourcesSingleton<ArtboardExternalTransitionView>.Instantiate(workspace.Transitions.RectTransform);
            transitionView.Initialize(workspace, transition);
            return transitionView;
        }

        protected override void DoUpdatePosition()
        {
            // Config offset × pixel size × icon scale; e.g. offset (10,10), pixel size 2, icon
            // scale 0.5 moves the icon (10,10) world units from the corner.
            Vector2 position = ArtboardTransition.Source.ParentArtboard.RectTransform.GetWorldCorner(RectCorner.TopRight);
            position += ResourceScriptaleObject<TransitionsConfig>.Instance.ExternalTransitionOffset * CanvasUtil.PixelSize * TransitionViewUtils.GetIconsScale(Workspace);
            RectTransform.position = position;
            // The base call runs after this view has moved, so the icon scale refresh and the
            // forced update of each child item line happen against the new position.
            base.DoUpdatePosition();
        }

        protected override void ShowTransitionPopup()
        {
            Workspace.Popups.TransitionActions.Show(this, RectTransform);
        }

        /// <summary>
        /// Left empty: selection changes have no visual effect on this view.
        /// </summary>
        protected override void OnSelectedChange()
        {
        }
    }
}
