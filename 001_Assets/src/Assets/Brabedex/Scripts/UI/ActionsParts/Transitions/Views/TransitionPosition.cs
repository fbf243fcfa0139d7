/*
 * Holds the start, end and face direction of a transition line; Direction and Distance are
 * computed again on every access, e.g. start (0,0) and end (3,4) give (3,4) and 5.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
   public class TransitionPosition
   {
      public TransitionPosition(Vector2 start, Vector2 end, Vector2 faceDirection) {
         FaceDirection = faceDirection;
         Start = start;
         End = end;
      }

      public Vector2 FaceDirection { get; private set; }

      public Vector2 Start { get; private set; }

      public Vector2 End { get; private set; }

      public Vector2 Direction => End - Start;

      public float Distance => Direction.magnitude;
   }
}
