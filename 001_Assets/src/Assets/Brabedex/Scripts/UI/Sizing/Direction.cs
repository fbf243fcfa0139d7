/*
 * The unit directions of the sizing handles and of the sides of a rect.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Sizing
{
    public static class Direction
    {
        public static readonly Vector2 Up = Vector2.up;
        public static readonly Vector2 Down = Vector2.down;
        public static readonly Vector2 Left = Vector2.left;
        public static readonly Vector2 Right = Vector2.right;
    }
}
