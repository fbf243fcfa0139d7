/*
 * Chooses a rotation cursor from eight in 45° slots centred on 0°, 45°, … 315°, so the eight cover
 * a full turn: 100° gives (100 + 22.5) / 45 ≈ 2.72 and RotateTop, 200° gives ≈ 4.94 and
 * RotateLeft. The table is built on first access and shared by all instances.
 */
namespace Assets.Brabedex.Scripts.MouseCursors
{
    public class RotaterCursorItem : AngleCursorItem
    {
        private static Cursors.CursorData[] _rotateCursors;
        private static Cursors.CursorData[] RotateCursors
        {
            get
            {
                if (_rotateCursors == null)
                {
                    _rotateCursors = new[]
                    {
                        Cursors.RotateRight, Cursors.RotateRightTop, Cursors.RotateTop, Cursors.RotateLeftTop, Cursors.RotateLeft, Cursors.RotateLeftBottom, Cursors.RotateBottom, Cursors.RotateRightBottom
                    };
                }
                return _rotateCursors;
            }
        }

        protected override float StartAngle
        {
            get { return -Step / 2; }
        }

        protected override float Step
        {
            get { return 45f; }
        }

        protected override Cursors.CursorData[] CursorsData
        {
            get { return RotateCursors; }
        }

        /// <summary>
        /// Gives (8 − i) mod 8, which swaps top and bottom cursors, e.g. 2 (Top) becomes 6 (Bottom)
        /// and 1 (RightTop) becomes 7 (RightBottom).
        /// </summary>
        protected override int GetInvertedCursorIndex(int index)
        {
            return base.GetInvertedCursorIndex(index);
        }
    }
}
