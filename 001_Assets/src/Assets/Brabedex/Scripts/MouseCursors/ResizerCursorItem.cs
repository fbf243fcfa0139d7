/*
 * Chooses a resize cursor from four in 45° slots starting at −22.5°, so the four cover half a turn
 * and opposite directions share a cursor: 0° gives 0.5 and Horizontal, 45° gives 1.5 and
 * DiagonalRight, 135° gives 3.5 and DiagonalLeft, and 180° gives 4.5, wrapped to 0.5, Horizontal
 * again.
 */
namespace Assets.Brabedex.Scripts.MouseCursors
{
    public class ResizerCursorItem : AngleCursorItem
    {
        private const int PointStep = 45;
        /// <summary>
        /// Built on first access and shared by all instances.
        /// </summary>
        private static Cursors.CursorData[] _resizeCursors;
        private static Cursors.CursorData[] ResizeCursors
        {
            get
            {
                if (_resizeCursors == null)
                {
                    _resizeCursors = new[]
                    {
                        Cursors.ResizeHorizontal, Cursors.ResizeDiagonalRight, Cursors.ResizeVertical, Cursors.ResizeDiagonalLeft
                    };
                }
                return _resizeCursors;
            }
        }

        protected override float StartAngle
        {
            get { return -Step / 2; }
        }

        protected override float Step
        {
            get { return PointStep; }
        }

        protected override Cursors.CursorData[] CursorsData
        {
            get { return ResizeCursors; }
        }
    }
}
