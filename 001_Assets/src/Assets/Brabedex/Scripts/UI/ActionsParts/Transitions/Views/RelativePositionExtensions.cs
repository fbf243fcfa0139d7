/*
 * Maps between sides of a rectangle and 2D directions. A side is chosen from an axis and the sign
 * of a value. Each side has an opposite side, a unit direction, and a perpendicular direction
 * found by rotating that unit direction a quarter turn. Any value outside the four sides throws.
 */
using System;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public static class RelativePositionExtensions
    {
        /// <summary>
        /// Only a strictly positive value maps to Right/Top; zero or negative maps to Left/Bottom,
        /// e.g. (Axis.X, -3) gives Left and (Axis.Y, 0) gives Bottom; any axis other than X or Y
        /// throws.
        /// </summary>
        public static RelativePosition GetRelativePosition(Axis axis, float direction) => 
            axis == Axis.X
                ? direction > 0 ? RelativePosition.Right : RelativePosition.Left
                : axis == Axis.Y 
                    ? direction > 0 ? RelativePosition.Top : RelativePosition.Bottom
                    : throw new Exception($"Invalid axis {axis}");

        public static RelativePosition Opposite(this RelativePosition position) => position switch
        {
            RelativePosition.Bottom => RelativePosition.Top,
            RelativePosition.Left => RelativePosition.Right,
            RelativePosition.Top => RelativePosition.Bottom,
            RelativePosition.Right => RelativePosition.Left,
            _ => throw new Exception($"Unknown value of RelativePosition:{position}")
        };

        /// <summary>
        /// The side's unit direction rotated by π/2 radians, giving a direction perpendicular to
        /// that side's normal.
        /// </summary>
        public static Vector2 OrthoDirection(this RelativePosition position) => 
            position.Direction().Rotate(Mathf.PI / 2);
        
        /// <summary>
        /// Unit vectors come from Sizing.Direction; any value outside the four named sides throws.
        /// </summary>
        public static Vector2 Direction(this RelativePosition position)
        {
            switch (position)
            {
                case RelativePosition.Bottom: return Sizing.Direction.Down;
                case RelativePosition.Left: return Sizing.Direction.Left;
                case RelativePosition.Top: return Sizing.Direction.Up;
                case RelativePosition.Right: return Sizing.Direction.Right;
                default: throw new Exception($"Unknown value of RelativePosition:{position}");
            }
        }
    }
}
