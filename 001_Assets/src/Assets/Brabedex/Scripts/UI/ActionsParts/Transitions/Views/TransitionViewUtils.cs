/*
 * Geometry helpers that place transition endpoints on the sides of UI rectangles in world space.
 * The helpers pick the side facing the other end and a face direction a quarter turn from that
 * side. They slide endpoints along the side by an offset that is scaled with zoom and kept away
 * from the corners. Distances and Corners are static buffers overwritten by each call, so results
 * must be used before the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Telriren.UnityTools.Data;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnitySystem;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
   public static class TransitionViewUtils
   {
      private static readonly List<float> Distances = new List<float>();
      /// <summary>
      /// Ordered to match the four entries added to Distances in GetArtboardRelativePosition: the
      /// gap to the right, below, to the left and above.
      /// </summary>
      private static readonly Vector2[] Directions = { Vector2.right, Vector2.down, Vector2.left, Vector2.up };
      private static readonly Func<float, float> Selector = f => f;
      private static readonly Vector3[] Corners = new Vector3[4];

      public static void PositionThumb(RectTransform thumb,
         Vector2 position, Vector2 direction) {
         thumb.position = position;
         float angle = direction.Atan2().RadiansToDegrees();
        
         thumb.SetLocalEulerAngles(z: angle);
      }
      
      public static SymbolTransitionPosition GetRelativePosition(Workspace workspace,
         RectTransform source, RectTransform target, 
         float offset = 0, float endOffset = 0) {
         // Finds the source side nearest the target's center, then the target side nearest that
         // side's midpoint, so each end faces the other.
         Pair<Vector2> sourceClosestSide = GetClosestSide(source, target.GetWorldCenter());
         Vector2 sourceSideMiddle = (sourceClosestSide.Item1 + sourceClosestSide.Item2) / 2;
         Pair<Vector2> targetClosestSide = GetClosestSide(target, sourceSideMiddle);

         var startFaceDirection = GetFaceDirection(sourceClosestSide.Item1, sourceClosestSide.Item2);
         // The target side's corners are passed in reverse, which turns its face direction half a
         // turn compared with the source convention.
         var endFaceDirection = GetFaceDirection(targetClosestSide.Item2, targetClosestSide.Item1);
         
         var start = GetOffsetMiddlePoint(workspace, sourceClosestSide.Item1, sourceClosestSide.Item2, offset);
         var end = GetOffsetMiddlePoint(workspace, targetClosestSide.Item1, targetClosestSide.Item2, endOffset);

         return new SymbolTransitionPosition(start, end, startFaceDirection, endFaceDirection);
      }
      
      public static TransitionPosition GetRelativePosition(Workspace workspace, RectTransform source, 
         Vector2 targetPosition, float offset = 0) {
         Pair<Vector2> closestSide = GetClosestSide(source, targetPosition);
         Vector2 sideStart = closestSide.Item1;
         Vector2 sideEnd = closestSide.Item2;

         var start = GetOffsetMiddlePoint(workspace, sideStart, sideEnd, offset);
         Vector2 faceDirection = GetFaceDirection(sideStart, sideEnd);

         return new TransitionPosition(start, targetPosition, faceDirection);
      }

      private static Vector2 GetOffsetMiddlePoint(Workspace workspace,
         Vector2 sideStart, Vector2 sideEnd, float offset) {
         // Offsets are scaled by the capped zoom and by pixel size, then clamped so the point
         // stays at least MinBorderOffset from either corner. For example, with a 100-unit side,
         // pixel size 1 and MinBorderOffset 9, the limit is 50−9=41, so an offset of 60 becomes
         // 41. A side shorter than the border margin gives limit 0, which keeps the point at the
         // middle.
         offset *= GetIconsScale(workspace) * CanvasUtil.PixelSize;
         Vector2 middle = (sideStart + sideEnd) / 2;
         float maxOffset = (sideEnd.DistanceTo(middle) - TransitionsConfig.Instance.MinBorderOffset 
            * CanvasUtil.PixelSize).Max(0);
         offset = offset.Clamp(-maxOffset, maxOffset);
         middle = middle.StepTo(sideStart, offset);
         return middle;
      }

      private static Vector2 GetFaceDirection(Vector2 sideStart, Vector2 sideEnd) {
         // The face direction is the side's direction turned a quarter turn.
         float angle = (sideEnd - sideStart).Atan2() + Mathf.PI / 2;
        return Vector2.right.Rotate(angle);
      }

      private static Pair<Vector2> GetClosestSide(RectTransform source,
         Vector2 targetPosition) {
         // Unity returns world corners in the order bottom-left, top-left, top-right,
         // bottom-right. Side i therefore runs from corner i to corner i+1, and the index wraps so
         // side 3 joins the last corner back to the first.
         source.GetWorldCorners(Corners);
         Distances.Clear();
         for (int i = 0; i < Corners.Length; i++) {
            Vector2 center = ((Vector2)(Corners[i] + Corners.CircleGet(i + 1))) / 2f;
            Distances.Add((center - targetPosition).magnitude);
         }
         // The nearest side is judged by the distance from the target to the side's midpoint.
         ElementIndexValue<float, float> closestDistance = Distances.MinBy(Selector);
         Vector2 end = (Vector2)Corners.CircleGet(closestDistance.Index + 1);
         return new Pair<Vector2>(Corners[closestDistance.Index],
            end);
      }

      public static TransitionPosition GetArtboardRelativePosition(Workspace workspace, 
         RectTransform source, RectTransform target, float startEndOffset = 0) {
         startEndOffset *= GetIconsScale(workspace)  * CanvasUtil.PixelSize;

         Rect sourceRect = source.GetWorldBounds();
         Rect targetRect = target.GetWorldBounds();

         // Each value is the gap between the rectangles in one direction and is negative when they
         // overlap on that axis. The largest gap chooses the direction. For example, source x
         // 0..100 and target x 300..400 at the same height give a right gap of 200, the left gap
         // is −400, and the vertical gaps are negative, so the line runs rightward.
         float rightRightDistance = targetRect.xMin - sourceRect.xMax;
         float rightDownDistance = targetRect.yMin - sourceRect.yMax;
         float downUpDistance = sourceRect.yMin - targetRect.yMax;
         float leftLeftDistance = sourceRect.xMin - targetRect.xMax;

         Distances.Clear();
         Distances.Add(rightRightDistance);
         Distances.Add(downUpDistance);
         Distances.Add(leftLeftDistance);
         Distances.Add(rightDownDistance);

         var max = Distances.MaxBy(Selector);
         var dir = Directions[max.Index];

         // For that example the source side center is (100,50) and the target side center is
         // (300,50), since the target side faces the opposite way.
         var pointPosition = GetRectSideCenter(sourceRect, dir);
         var targetPosition = GetRectSideCenter(targetRect, -dir);

         if (startEndOffset != 0) {
            pointPosition = OffsetPosition(pointPosition, sourceRect, dir, startEndOffset);
            // Both ends are shifted with the same direction, so they move to the same side and the
            // line keeps its orientation.
            targetPosition = OffsetPosition(targetPosition, targetRect, dir, startEndOffset);
         }
         
         return new TransitionPosition(pointPosition, targetPosition, dir);
      }

      private static Vector2 OffsetPosition(Vector2 point, Rect sourceRect,
         Vector2 direction, float offset) {
         // The sideways shift is capped at half the side minus the border margin, with a floor of
         // 0, so the point stays on the side.
         float sideSize = GetRectSideSize(sourceRect, direction) / 2 -
            TransitionsConfig.Instance.MinBorderOffset * CanvasUtil.PixelSize;
         sideSize = sideSize.Max(0);
         var separationDirection = direction.Rotate(Mathf.PI / 2);
         var stepOffset = separationDirection * sideSize.Min(offset);
         return point + stepOffset;
      }

      private static Vector2 GetRectSideCenter(Rect rect, Vector2 direction) {
         // Moves from the rectangle's center by half its size along the direction; for example,
         // center (50,50), size (100,100) and direction right give (100,50).
         return rect.center + (rect.size / 2).Multiply(direction);
      }

      public static float GetRectSideSize(Rect rect, Vector2 direction) {
         // Measures the side perpendicular to the direction; a 100×60 rectangle gives 60 for a
         // right direction and 100 for an up direction.
         var separationDirection = direction.Rotate(Mathf.PI / 2);
         return rect.size.Project(separationDirection).magnitude;
      }

      public static float GetIconsScale(Workspace workspace) {
         // Zoom is capped at 1, so offsets shrink when zoomed out (0.5 gives 0.5) but do not grow
         // when zoomed in (2 gives 1).
         return Math.Min(workspace.ScrollableContainer.ContentZoom, 1);
      }
   }
}
