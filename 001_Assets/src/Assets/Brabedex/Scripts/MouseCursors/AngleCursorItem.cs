/*
 * Picks one cursor from a table by the direction a transformation handle points, so the shown
 * cursor turns with the handle on screen. Subclasses give the table, the angle where its first
 * slot starts and the width of each slot in degrees. The Cursor getter corrects that direction for
 * mirrored scale and for this element's rotation, then maps it to a slot.
 */
using Assets.Brabedex.Scripts.Transformations;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.MouseCursors
{
    public abstract class AngleCursorItem : CursorItem
    {
        /// <summary>
        /// Taken from the same GameObject in Awake; Cursor reads it, so it is only valid after
        /// Awake.
        /// </summary>
        private TransformationPoint _point;

        protected abstract float StartAngle { get; }
        protected abstract float Step { get; }
        protected abstract Cursors.CursorData[] CursorsData { get; }

        protected override void Awake()
        {
            base.Awake();
            _point = GetComponent<TransformationPoint>();
        }

        public override Cursors.CursorData Cursor
        {
            get
            {
                var angle = _point.Direction.Atan2();
                var scale = _point.TransformationRect.TransformingObject.localScale;
                // Mirroring flips the direction: both axes negative turns it by 180°, x negative
                // reflects it to π − a, y negative reflects it to −a.
                if (scale.x < 0 && scale.y < 0)
                {
                    angle = Mathf.PI + angle;
                }
                else if (scale.x < 0)
                {
                    angle = Mathf.PI - angle;
                }
                else if (scale.y < 0)
                {
                    angle = -angle;
                }
                angle += RectTransform.rotation.eulerAngles.z.DegreesToRadians();
                // The angle is divided into slots of Step degrees starting at StartAngle and
                // wrapped by the table length; with −22.5 and 45 over four cursors, 90° gives 2.5
                // and index 2, and 270° gives 6.5, wrapped to 2.5, also index 2.
                var cursorIndex = ((angle.RadiansToDegrees() - StartAngle) / Step).ModPositive(CursorsData.Length);
                return CursorsData[(int) cursorIndex];
            }
        }

        /// <summary>
        /// Maps index i to (n − i) mod n, e.g. with eight cursors 1 becomes 7 and 0 stays 0.
        /// </summary>
        protected virtual int GetInvertedCursorIndex(int index)
        {
            return (-index + CursorsData.Length) % CursorsData.Length;
        }

        /// <summary>
        /// Runs the base hover check first, then re-reads Cursor every frame while this item holds
        /// the cursor, because the handle's angle can change during a drag.
        /// </summary>
        public void Update()
        {
            base.Update();
            if (IsCursorSet)
            {
                RefreshCursor();
            }
        }
    }
}
