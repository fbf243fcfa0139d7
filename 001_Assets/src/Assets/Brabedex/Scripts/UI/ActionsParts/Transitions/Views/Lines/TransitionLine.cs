/*
 * Draws a transition as a two-point curved UI line between world-space points and swaps its sprite
 * by selection state. SetPoints only stores the endpoints and a face direction and marks the line
 * dirty. LateUpdate rebuilds the curve once the flag is set, so positions set earlier in the frame
 * are drawn the same frame. Awake must run first, because it fetches the UILine and adds the two
 * points that later refreshes reuse.
 */
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using geniikw.DataRenderer2D;
using Assets.Brabedex.Scripts.Constants;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views.Lines
{
   public class TransitionLine : RectTransformBehaviour
   {
      /// <summary>
      /// Number of points the line is padded up to in Awake; SetLinePoints pops and pushes exactly
      /// this many.
      /// </summary>
      private const int PointsCount = 2;
      private readonly Flag _isDirty = new Flag(false);
      private UILine _line;
      private Vector2 _start;
      private Vector2 _end;
      private bool _isSelected;
      private Vector2 _faceDirection;
      
      public float LineWidth = 4;


      public bool IsSelected
      {
         get { return _isSelected; }
         set
         {
            if(_isSelected == value) return;
            _isSelected = value;
            RefreshSelected();
         }
      }

      protected override void Awake() {
         base.Awake();
         _line = GetComponent<UILine>();
         // startRatio 0 and endRatio 1 make the whole line visible rather than a fraction of it.
         _line.line.option.divideLength = GraphicsConstants.LineDivideLength;
         _line.line.option.startRatio = 0;
         _line.line.option.endRatio = 1;
         while(_line.line.Count < PointsCount) _line.line.Push(new Point { width = LineWidth });
         // Applies the deselected sprite at startup, since the setter returns early when the value
         // is unchanged.
         RefreshSelected();
      }

      public void SetPoints(Vector2 start, Vector2 end, Vector2 faceDirection) {
         _start = start;
         _end = end;
         _faceDirection = faceDirection;
         _isDirty.SetOn();
      }

      public void LateUpdate() {
         if(_isDirty.Use()) RefreshLine();
      }
      
      protected virtual void RefreshSelected() {
            _line.sprite = _isSelected ? BrabedexConfig.Instance.Textures.TransitionLineSelected : 
               BrabedexConfig.Instance.Textures.TransitionLineDeselected;
      }
      
      private void RefreshLine() {
         var start = RectTransform.InverseTransformPoint(_start);
         var end = RectTransform.InverseTransformPoint(_end);
      
         // Uses half the start-to-end vector, projected onto the face direction, as the curve's
         // control offset. For example, start (0,0), end (100,40) and face (1,0) give (50,20),
         // projected to (50,0), so the curve leaves the start along the face direction.
         var offset = ((end - start) / 2).Project(_faceDirection);
         
         SetLinePoints(start, offset, end);
         SetLinePoints(start, offset, end);
         _line.SetVerticesDirty();
      }

      /// <summary>
      /// Pops the last two points and pushes them back with new values, so the line keeps the point
      /// count set in Awake. The first point gets the forward control offset and the last gets the
      /// mirrored one, which gives a symmetric bend.
      /// </summary>
      private void SetLinePoints(Vector3 start, Vector3 offset, Vector3 end) {
         Point startPoint = _line.line.Pop();
         Point endPoint = _line.line.Pop();

         endPoint.position = start;
         endPoint.nextControlOffset = offset;
         endPoint.width = LineWidth;
         startPoint.position = end;
         startPoint.previousControlOffset = -offset;
         startPoint.width = LineWidth;

         _line.line.PushLocalPoint(endPoint);
         _line.line.PushLocalPoint(startPoint);
      }
   }
}
