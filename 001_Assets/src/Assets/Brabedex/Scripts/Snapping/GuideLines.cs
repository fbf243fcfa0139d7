/*
 * Draws dashed snap guide lines taken from a pool, one per Show call. LateUpdate runs after the
 * frame's Update-time requests and asks the pool to hide redundant items, so callers request their
 * lines again each frame.
 */
using Assets.Brabedex.Scripts.Measurement;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Snapping
{
    public class GuideLines : RectTransformBehaviour
    {
        OneTimePool<DashedLine> _lines;
        MeasurementGuides _measurement;

        protected override void Awake()
        {
            base.Awake();

            _lines = new OneTimePool<DashedLine>(DashedLine.Instance, transform);
            _measurement = GetComponent<MeasurementGuides>();
        }

        public void Show(ItemBase parent, Vector2 start, Vector2 end, ItemBase source, ItemBase target)
        {
            // Nothing is drawn or measured when an item would line up with itself.
            if (source == target) return;

            // The points arrive in the parent item's local space and are turned into world space
            // before the pooled line is placed.
            start = parent.RectTransform.TransformPoint(start);
            end = parent.RectTransform.TransformPoint(end);

            Show(start, end);
            _measurement.ShowSnapMeasurement(source, target);
        }

        public void Show(Vector2 start, Vector2 end)
        {
            _lines.Get().SetPosition(start, end);
        }

        public void LateUpdate()
        {
            _lines.HideRedundantItems();
        }
    }
}
