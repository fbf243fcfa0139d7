/*
 * Keeps a scaled preview artboard centered inside a resizable panel. Awake records the padding
 * between the panel and its artboard and the artboard's starting position. ResizeAndAdjustArtboard
 * then sets the artboard size, computes the largest scale that still fits the screen, and fits the
 * scale to the panel's inner area. Every scale change passes through
 * ApplyArtboardScaleAndPosition, which clamps the scale to MaxArtboardScale and re-centers the
 * artboard. Property refreshes copy values from a workspace item onto its counterpart in the
 * preview artboard, and are skipped while the artboard is tweening.
 */
using Assets.Brabedex.Scripts.Constants;
using UnityEngine;
using Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI.Sizing;
using Brabedex.Scripts.WorkspaceParts;
using Externals.Mokus.UnityUtils.Utils;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Preview {
    public class PreviewPanelBase : RectTransformBehaviour {
        private static readonly Vector2 HeaderResizeAnchor = new Vector2(0,0);

        public ArtboardPreview Artboard { get; private set; }
        /// <summary>
        /// Panel size minus artboard size, captured once in Awake and then treated as fixed padding
        /// around the scaled artboard.
        /// </summary>
        public Vector2 ArtboardSizeDiff { get; protected set; }
        public Vector2 ArtboardSize{ get; protected set; }        
        public float ArtboardScale { get; protected set; } = 1f;
        
        protected Vector2 InitialArtboardPosition { get; private set; }

        private WorkspaceBase _workspaceBase;
        private Vector3 _position;

        /// <summary>
        /// Upper bound for ArtboardScale. It stays 0 until CalculateMaxArtboardScale runs, which
        /// OnRectTransformDimensionsChange uses to tell whether the artboard has been sized yet.
        /// </summary>
        protected float MaxArtboardScale;
        
        public float Zoom => ArtboardScale;
        /// <summary>
        /// Room left for the scaled artboard: the current panel size minus the fixed padding.
        /// </summary>
        protected Vector2 ArtboardAreaSize => RectTransform.GetSize() - ArtboardSizeDiff;

        public virtual bool IsAutoTransitionPlayable => true;
        public virtual bool IsScrollEnabled => true;

        protected override void Awake() {
            base.Awake();
            _workspaceBase = this.GetComponentInSibling<WorkspaceBase>(false);
            Artboard = GetComponentInChildren<ArtboardPreview>();
            Artboard.CreateTweener();
            Artboard.AddAutoActionDispatcher();
            // Taken before any scaling is applied, so the difference reflects the unscaled layout.
            ArtboardSizeDiff = RectTransform.GetSize() - Artboard.RectTransform.GetSize();
            InitialArtboardPosition = Artboard.transform.localPosition;
        }

        protected virtual void SetArtboardScale(float value) {
            using (new RestorePosition(RectTransform)) {
                // The scale is clamped and applied before ResizeToArtboard, so the panel is sized
                // from the clamped value.
                ArtboardScale = value;
                ApplyArtboardScaleAndPosition();
                ResizeToArtboard();
            }
        }

        /// <summary>
        /// Order matters: the max scale depends on the new ArtboardSize, and the fit in
        /// AdjustArtboardSize depends on that max.
        /// </summary>
        public virtual void ResizeAndAdjustArtboard(Vector2 artboardSize) {
            ResizeArtboard(artboardSize);
            CalculateMaxArtboardScale();
            AdjustArtboardSize();
        }

        protected virtual void ResizeArtboard(Vector2 artboardSize) {
            ArtboardSize = artboardSize;
            Artboard.Resize(artboardSize);
        }

        /// <summary>
        /// Recomputes the cap. Only when the current scale now exceeds it does this clamp the
        /// scale, shrink the panel to match and notify subclasses.
        /// </summary>
        private void RefreshArtboardScale() {
            CalculateMaxArtboardScale();

            if (ArtboardScale > MaxArtboardScale) {
                ApplyArtboardScaleAndPosition();
                ResizeToArtboard();
                OnArtboardChange();
            }
        }

        protected virtual void OnArtboardChange() { }
        
        protected virtual void CalculateMaxArtboardScale() {
            // Example: a 1920x1080 screen with padding (20,60) and a 400x300 artboard gives
            // (1900,1020)/(400,300) = (4.75,3.4), so the max scale is 3.4.
            Vector2 tempScale = (new Vector2(Screen.width, Screen.height) - ArtboardSizeDiff)
                .Divide(ArtboardSize);
            MaxArtboardScale = tempScale.MinXY();
        }

        private void ResizeToArtboard() {
            // Example: SizeAbs 400x300 at scale 2 with padding (20,60) gives a panel size of
            // 820x660.
            Vector2 newSize = (Artboard.SizeAbs * ArtboardScale) + ArtboardSizeDiff;
            RectTransform.SetSize(newSize);
        }

        protected virtual void Refresh(Artboard selectedArtboard) {            
            Artboard.Refresh(selectedArtboard, _workspaceBase.SerializationConfig);
            PositionArtboardToCenter();
        }
        
        public void RefreshItem(ItemBase item) {
            foreach (ItemPropertyData currentProperty in item.Properties.Values) {
                RefreshProperty(item, currentProperty.Name);
            }         
        }

        public void RefreshProperty(ItemBase item, string propertyName) {
            // Property writes are dropped while the artboard tweens.
            if (Artboard.IsTweening) {
                return;
            }

            var targetItem = Artboard.GetCorrespondingItem(item);
            // Items with no counterpart in the preview artboard are ignored.
            if (targetItem != null) {
                targetItem.SetPropertyValue(propertyName, item.GetPropertyValue(propertyName));
            }
        }

        protected virtual void AdjustArtboardSize() {
            // Uses the largest scale at which both axes fit. Example: an area of 600x400 and an
            // artboard of 400x300 give (1.5,1.33), so the scale is 1.33, which is then clamped to
            // MaxArtboardScale.
            ArtboardScale = ArtboardAreaSize.Divide(ArtboardSize).MinXY();
            ApplyArtboardScaleAndPosition();
            OnArtboardChange();
        }
        
        protected virtual void ApplyArtboardScaleAndPosition() {
            ArtboardScale = ArtboardScale.Min(MaxArtboardScale);
            Artboard.RectTransform.localScale = new Vector3(ArtboardScale, ArtboardScale, 1);
            PositionArtboardToCenter();
        }

        private void PositionArtboardToCenter() {
            var artBoardSizeInPreview = ArtboardSize * ArtboardScale;
            var diff = (ArtboardAreaSize - artBoardSizeInPreview);
            // Half of the leftover space is added on each axis, with AxisDirection setting the
            // sign per axis. Example: an area of 600x400 and a scaled size of 533x400 shift the
            // artboard by 33.5 along x.
            Artboard.RectTransform.localPosition = InitialArtboardPosition + (diff.Multiply(WorkspaceConstants.AxisDirection)/2);
        }

        protected override void OnRectTransformDimensionsChange() {
            base.OnRectTransformDimensionsChange();

            // The guards wait until the artboard exists, its max scale is computed and its size is
            // nonzero, which avoids dividing by a zero size.
            if (Artboard != null && MaxArtboardScale > 0 && ArtboardSize != Vector2.zero) {
                AdjustArtboardSize();
            }
        }
    }
}
