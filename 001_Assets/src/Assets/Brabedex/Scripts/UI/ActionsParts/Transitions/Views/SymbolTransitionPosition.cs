/*
 * Adds the facing direction at the end point to the start and end data of a transition position.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public class SymbolTransitionPosition : TransitionPosition
    {
        /// <summary>
        /// Used for the line end and the incoming arrow, while the inherited FaceDirection orients
        /// the start thumb.
        /// </summary>
        public Vector2 EndFaceDirection { get; private set; }

        public SymbolTransitionPosition(Vector2 start, Vector2 end, Vector2 faceDirection, Vector2 endFaceDirection) : 
            base(start, end, faceDirection)
        {
            EndFaceDirection = endFaceDirection;
        }
    }
}
