/*
 * Preview panel for the mirror app. Awake sizes the panel to the screen, zeroes ArtboardSizeDiff
 * before computing the maximum artboard scale, and connects the artboard to the MirrorWorkspace on
 * the same object. Load then shows the panel and lays out a given artboard.
 */
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.Constants;
using Brabedex.Scripts.Effects;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Preview.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.MirrorWeb;
using UnityEngine;

namespace Brabedex.Scripts.PreviewApp
{
    public class MirrorApplicationPanel : PreviewPanelBase
    {
        #region Fields

        private MirrorWorkspace _workspace;

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            RectTransform.SetSizeWithCurrentAnchors(ScreenManager.Size);
            ArtboardSizeDiff = Vector2.zero;
            CalculateMaxArtboardScale();

            _workspace = GetComponent<MirrorWorkspace>();
            Artboard.SetWorkspace(_workspace);
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Resizes to the canvas here, not to the screen size used in Awake, then resizes,
        /// refreshes and adjusts the artboard in that order.
        /// </summary>
        public void Load(Assets.Brabedex.Scripts.UI.Artboard artboard)
        {
            IsVisible = true;
            var referenceParent = CanvasUtil.Canvas.transform as RectTransform;
            RectTransform.SetSizeWithCurrentAnchors(referenceParent.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot));
            ResizeArtboard(artboard.SizeAbs);
            Refresh(artboard);
            AdjustArtboardSize();
        }

        #endregion
    }
}
