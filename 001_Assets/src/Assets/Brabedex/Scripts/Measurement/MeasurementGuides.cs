/*
 * Draws on-screen distance guides between workspace items along the horizontal and vertical axes,
 * using pooled dashed lines, measure lines and text labels. Guides come from three sources: Update
 * measures selected items against the focus while a measurement key is held, ShowSnapMeasurement
 * keeps the closest snap pair per axis, and ShowDefaultMeasurement sets an item to measure within
 * a container. Those requests are stored in fields and drawn in LateUpdate. For each axis,
 * LateUpdate draws the snap pair if one is stored and the default item otherwise. It then clears
 * the stored requests and calls HideRedundantItems on every pool, so callers must repeat their
 * requests every frame.
 */
using System.Globalization;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Measurement
{
    public class MeasurementGuides : RectTransformBehaviour
    {
        /// <summary>
        /// Tolerance for the fuzzy comparisons: edges this close on the measured axis count as
        /// touching, and centers this close draw no guide.
        /// </summary>
        private const float MinDistance = 0.5f;
        /// <summary>
        /// Each end of a measure line is extended by this factor times the world pixel size.
        /// </summary>
        private const float AdditionalGuideWidth = 0.5f;
        private Workspace _workspace;
        private FocusManager _focusManager;
        private OneTimePool<Text> _horizontalTexts;
        private OneTimePool<Text> _verticalTexts;
        private OneTimePool<DashedLine> _dashedLines;
        private OneTimePool<MeasureLine> _measureLines;
        /// <summary>
        /// Closest snap pair found this frame for each axis; ShowSnapGuide resets it to null after
        /// drawing.
        /// </summary>
        private SourceAndTargetItem? _horizontalGuide;
        private SourceAndTargetItem? _verticalGuide;
        private ItemBase _defaultMeasurementItem;
        private ItemBase _measurementContainer;

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponentInParent<Workspace>();
            _focusManager = GetComponentInParent<FocusManager>();
            _horizontalTexts = CreateTextCache("HorizontalText");
            _verticalTexts = CreateTextCache("VerticalText");
            _dashedLines = new OneTimePool<DashedLine>(DashedLine.Instance, RectTransform, null, null);
            _measureLines = new OneTimePool<MeasureLine>(MeasureLine.Instance, RectTransform, null, null);
        }

        /// <summary>
        /// Finds the named Text child, hides it and uses it as the pool's template.
        /// </summary>
        private OneTimePool<Text> CreateTextCache(string objectName)
        {
            var text = this.GetComponentInChildren<Text>(objectName, true);
            text.gameObject.SetActive(false);
            return new OneTimePool<Text>(text, null, null, null);
        }

        public void Update()
        {
            if (KeyCodeExtensions.IsAnyKey(ControlsConstants.MeasurementKeys) && !_workspace.IsDraggingItem)
            {
                foreach (var item in _workspace.Selection.SelectedItems)
                {
                    var focus = _focusManager.CurrentFocus ?? item.Item.ParentArtboard.Selectable;
                    // Items that are the focus itself, or that lie on another artboard, are not
                    // measured.
                    if (item != focus && item.Item.ParentArtboard == focus.Item.ParentArtboard)
                    {
                        ShowMeasurement(item.Item, focus.Item);
                    }
                }
            }
        }


        /// <summary>
        /// Stored only until the next LateUpdate, and drawn only on axes without a snap guide, so
        /// it must be called again each frame.
        /// </summary>
        public void ShowDefaultMeasurement(ItemBase item, Artboard measurementArtboard = null)
        {
            _defaultMeasurementItem = item;
            _measurementContainer = measurementArtboard ?? item.Parent;
        }

        public void ShowSnapMeasurement(ItemBase from, ItemBase to)
        {
            ShowSnapMeasurement(ref _horizontalGuide, Axis.X, from, to);
            ShowSnapMeasurement(ref _verticalGuide, Axis.Y, from, to);
        }

        private void ShowSnapMeasurement(ref SourceAndTargetItem? current, Axis axis, ItemBase from, ItemBase to)
        {
            var guide = new SourceAndTargetItem(@from, to, axis);
            if (guide.Distance == 0)
            {
                return;
            }

            // Keeps the shortest non-zero distance: with calls at distances 12, 5 and 8, the
            // stored guide ends at 5.
            if (current == null || current != null && guide.Distance < current.Value.Distance)
            {
                current = guide;
            }
        }

        public void LateUpdate()
        {
            ShowSnapGuide(ref _horizontalGuide, Axis.X, _horizontalTexts);
            ShowSnapGuide(ref _verticalGuide, Axis.Y, _verticalTexts);
            // The default request lasts one frame, like the snap guides.
            _defaultMeasurementItem = null;
            _measurementContainer = null;
            // Runs after all drawing for the frame, so pooled items not taken this frame are
            // hidden.
            _horizontalTexts.HideRedundantItems();
            _verticalTexts.HideRedundantItems();
            _dashedLines.HideRedundantItems();
            _measureLines.HideRedundantItems();
        }

        private void ShowSnapGuide(ref SourceAndTargetItem? item, Axis axis, OneTimePool<Text> textsPool)
        {
            if (item != null)
            {
                ShowMeasurement(item.Value.Source, item.Value.Target, item.Value.Source.Parent, axis, textsPool);
                item = null;
            }
            else if (_defaultMeasurementItem != null)
            {
                ShowMeasurement(_defaultMeasurementItem, _measurementContainer, _measurementContainer, axis, textsPool);
            }
        }

        private void ShowMeasurement(ItemBase a, ItemBase b)
        {
            var container = SnappingUtil.GetSharedParent(a, b);
            ShowMeasurement(a, b, container, Axis.X, _horizontalTexts);
            ShowMeasurement(a, b, container, Axis.Y, _verticalTexts);
        }

        /// <summary>
        /// Both rectangles are taken in the container's space. Cases, in order: a starts where b
        /// ends (the line shows b's size), a lies wholly after b (the gap from a's min side to b's
        /// max side), a ends where b starts (again b's size), a lies wholly before b (the gap), and
        /// overlap (both min-side and max-side offsets). Example on X: a spans 100 to 150 and b
        /// spans 40 to 80, so the second case measures from x=100 to x=80.
        /// </summary>
        private void ShowMeasurement(ItemBase a, ItemBase b, ItemBase container, Axis axis, OneTimePool<Text> texts)
        {
            var aRect = a.GetBoundsIn(container);
            var bRect = b.GetBoundsIn(container);
            var aMin = MinSide(aRect, axis);
            var aMax = MaxSide(aRect, axis);
            var bMin = MinSide(bRect, axis);
            var bMax = MaxSide(bRect, axis);
            if (FuzzyEquals(aRect.min, bRect.max, container, axis))
            {
                ShowLine(aMin, bMin, container, axis, texts);
            }
            else if (aRect.Get(axis) >= bRect.max.Get(axis))
            {
                ShowLine(aMin, bMax, container, axis, texts);
            }
            else if (FuzzyEquals(aRect.max, bRect.min, container, axis))
            {
                ShowLine(aMax, bMax, container, axis, texts);
            }
            else if (aRect.max.Get(axis) <= bRect.Get(axis))
            {
                ShowLine(aMax, bMin, container, axis, texts);
            }
            else
            {
                ShowLine(aMin, bMin, container, axis, texts);
                ShowLine(aMax, bMax, container, axis, texts);
            }
        }

        private static Axis Other(Axis axis)
        {
            return axis == Axis.X ? Axis.Y : Axis.X;
        }

        /// <summary>
        /// For X this is the right edge and for Y the top edge. The segment runs along the other
        /// axis, with Start at its lower coordinate.
        /// </summary>
        private static Segment MaxSide(Rect rect, Axis axis)
        {
            return axis == Axis.X
                ? new Segment(rect.RightBottom(), rect.RightTop())
                : new Segment(rect.LeftTop(), rect.RightTop());
        }

        private static Segment MinSide(Rect rect, Axis axis)
        {
            return axis == Axis.X
                ? new Segment(rect.LeftBottom(), rect.LeftTop())
                : new Segment(rect.LeftBottom(), rect.RightBottom());
        }

        /// <summary>
        /// Skips segments that already line up on the axis. Otherwise it draws a dashed line along
        /// a, and a second dashed line on b's line that spans both segments' extents. It then draws
        /// a measure line from a's center straight across to b's line, with the distance label at
        /// its middle. Example on X: a runs from (100,0) to (100,40) and b from (80,10) to (80,70).
        /// The second dashed line then runs from (80,0) to (80,70), and the measure line from
        /// (100,20) to (80,20) is labelled at (90,20).
        /// </summary>
        private void ShowLine(Segment a, Segment b, ItemBase container, Axis axis, OneTimePool<Text> texts)
        {
            if (FuzzyEquals(a.Start, b.Start, container, axis))
            {
                return;
            }

            var other = Other(axis);
            var center = a.Center;
            var oppositeCenter = CreateVector(b.Start.Get(axis), center.Get(other), axis);
            // This check also keeps the later normalized direction from being zero.
            if (center.FuzzyEquals(oppositeCenter, MinDistance))
            {
                return;
            }

            ShowLine(_dashedLines.Get(), a.Start, a.End, container);
            var start = CreateVector(b.Start.Get(axis), MathExtensions.Min(b.Start.Get(other), a.Start.Get(other)), axis);
            var end = CreateVector(b.Start.Get(axis), MathExtensions.Max(b.End.Get(other), a.End.Get(other)), axis);
            ShowLine(_dashedLines.Get(), start, end, container);
            ShowMeasurementLine(center, oppositeCenter, container);
            ShowText(center, oppositeCenter, container, texts);
        }

        private static bool FuzzyEquals(Vector2 a, Vector2 b, ItemBase container, Axis axis)
        {
            // Both points go through the container's InverseTransformPoint before they are
            // compared on the axis only.
            var localA = container.transform.InverseTransformPoint(a);
            var localB = container.transform.InverseTransformPoint(b);
            return localA.FuzzyEquals(localB, axis, MinDistance);
        }

        private void ShowMeasurementLine(Vector2 start, Vector2 end, ItemBase container)
        {
            // Scaling by the world pixel size keeps the extension the same on screen at any zoom.
            var pixelSize = this.RectTransform.GetWorldPixelSize();
            var direction = (end - start).normalized;
            start -= direction * AdditionalGuideWidth * pixelSize;
            end += direction * AdditionalGuideWidth * pixelSize;
            ShowLine(_measureLines.Get(), start, end, container);
        }

        /// <summary>
        /// Points come in container-local coordinates and are set on the line in world space after
        /// reparenting under this guide layer.
        /// </summary>
        private void ShowLine(SnapLine line, Vector2 start, Vector2 end, ItemBase container)
        {
            var worldStart = container.RectTransform.TransformPoint(start);
            var worldEnd = container.RectTransform.TransformPoint(end);
            // worldPositionStays false plus the scale reset keeps earlier parenting from
            // distorting the line.
            line.transform.SetParent(RectTransform, false);
            line.transform.localScale = Vector3.one;
            line.SetPosition(worldStart, worldEnd);
        }


        private static Vector2 CreateVector(float axisValue, float otherValue, Axis axis)
        {
            var other = Other(axis);
            return Vector2.zero.Set(axisValue, axis).Set(otherValue, other);
        }

        private void ShowText(Vector2 center, Vector2 oppositeCenter, ItemBase container, OneTimePool<Text> texts)
        {
            // Measured in container-local units, so the label shows the distance in the
            // container's own coordinates.
            var value = center.DistanceTo(oppositeCenter).Round();
            var around = container.RectTransform.TransformPoint((center + oppositeCenter) / 2);
            var text = texts.Get();
            text.transform.SetParent(RectTransform, false);
            text.rectTransform.localScale = Vector3.one;
            text.rectTransform.position = around;
            // Matches the container's rotation so the label lines up with a rotated container.
            text.rectTransform.rotation = container.RectTransform.rotation;
            // Invariant culture keeps the number format independent of the user's locale.
            text.text = value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
