/*
 * Lets the user drag edge and corner handles to resize the enclosing preview panel, down to a
 * minimum of 210 by 210. Awake finds the PreviewPanel above it and hands that panel's
 * RectTransform to the base resizer as the object being transformed. FixSize clamps the current
 * size into the min and max range and reports the change through DispatchTransform.
 */
using UnityEngine;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Preview {
    public class PreviewResizer : RoundValuesResizer {
        private static readonly Vector2 PrevieMinSize = new Vector2(210, 210);
        private PreviewPanel _previewPanel;

        protected override void Awake() {
            base.Awake();
            MinSize = PrevieMinSize;
            _previewPanel = GetComponentInParent<PreviewPanel>();
            Initialize(_previewPanel.RectTransform, gameObject);
            IsVisible = true;
        }

        protected override void OnTransformationStart() {
            base.OnTransformationStart();
        }

        protected override void UpdatePointsPositions() { }

        public void FixSize() {
            Vector2 newSize = TransformingObject.GetSize().Clamp(MinSize, MaxSize);
            TransformingObject.SetSizeWithCurrentAnchors(newSize);
            DispatchTransform();
        }

        /// <summary>
        /// Derives one axis from the other so the panel keeps the artboard's proportions plus
        /// padding. Example: resizing x with a height of 360, y padding of 60 and an artboard of
        /// 400x300 gives (360-60)/300 = 1, so the width is 1*400 plus an x padding of 20, or 420.
        /// </summary>
        private Vector2 Adjust(Vector2 size, Axis axis) {
            Axis otherAxis = axis.Other2D();
            float axisDiff = size.Get(otherAxis) - _previewPanel.ArtboardSizeDiff.Get(otherAxis);
            float previewArtboardProportion = axisDiff / _previewPanel.Artboard.SizeAbs.Get(otherAxis);
            float newSizeDiff = previewArtboardProportion * _previewPanel.Artboard.SizeAbs.Get(axis) + _previewPanel.ArtboardSizeDiff.Get(axis);
            return size.Set(newSizeDiff, axis);
        }

        protected override void CreateTransformationPoints() {
            // Each handle comes from the child with the given name and carries the direction it
            // moves. Corners combine both axes.
            AddTransformationPointFromChild("Left", Vector2.left);
            AddTransformationPointFromChild("Right", Vector2.right);
            AddTransformationPointFromChild("Bottom", Vector2.down);
            AddTransformationPointFromChild("Top", Vector2.up);
            AddTransformationPointFromChild("LeftBottom", new Vector2(-1, -1));
            AddTransformationPointFromChild("RightBottom", new Vector2(1, -1));
            AddTransformationPointFromChild("LeftTop", new Vector2(-1, 1));
            AddTransformationPointFromChild("RightTop", new Vector2(1, 1));
        }
    }
}
