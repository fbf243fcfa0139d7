/*
 * Draws the easing curve as a two-point UILine. Its start and end points carry control offsets
 * that are copied from four transforms inside the curve container.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UI;
using geniikw.DataRenderer2D;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Easing
{
    public class EasingPopupCurve : RectTransformBehaviour
    {
        private const int LinePoints = 2;

        private UILine _line;

        protected override void Awake()
        {
            base.Awake();
            _line = GetComponent<UILine>();
            _line.line.option.divideLength = GraphicsConstants.LineDivideLength;
        }

        /// <summary>
        /// The end point is popped before the start, so both points come off in reverse order and
        /// are pushed back start first. The line must already hold these two points. Each control
        /// offset is stored relative to its own end point.
        /// </summary>
        public void UpdatePositions(Transform start, Transform control1, Transform control2, Transform end)
        {
            var endPoint = _line.line.Pop();
            var startPoint = _line.line.Pop();

            startPoint.position = start.localPosition;
            startPoint.nextControlOffset = control1.localPosition - start.localPosition;
            endPoint.position = end.localPosition;
            endPoint.previousControlOffset = control2.localPosition - end.localPosition;

            _line.line.PushLocalPoint(startPoint);
            _line.line.PushLocalPoint(endPoint);
        }
    }
}
