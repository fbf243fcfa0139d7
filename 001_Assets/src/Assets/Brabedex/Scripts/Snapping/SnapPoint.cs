/*
 * One snappable location on an item: an anchor inside its owner plus a cached position in a
 * parent's space. Grids sort and compare the cached PositionInParent, so RefreshPosition must run
 * before the point is added. GetDynamicPosition recomputes the position without caching it, for
 * use during drags. The intersection methods find where an axis line through the point crosses a
 * rect, and the guide lines are drawn from those ends.
 */
using Assets.Brabedex.Scripts.Measurement;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnitySystem;
using Brabedex.Scripts.Debugging;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Snapping
{
    public class SnapPoint
    {
        /// <summary>
        /// When true, each owned point spawns a marker on its artboard, and RefreshPosition moves
        /// the marker.
        /// </summary>
        public static readonly bool Debug = false;
        public readonly ItemBase Owner;
        public Vector2 PositionInParent;
        public readonly Vector2 AnchorInItem;
        public readonly DebugPoint DebugPoint;

        /// <summary>
        /// Ownerless probe for SnapGrid lookups; only PositionInParent is meaningful on it.
        /// </summary>
        public SnapPoint()
        {
        }

        public SnapPoint(ItemBase owner, Vector2 anchorInItem)
        {
            Owner = owner;
            AnchorInItem = anchorInItem;

            if (Debug)
            {
                DebugPoint = ResourcesSingleton<DebugPoint>.Instantiate(owner.ParentArtboard.transform);
            }
        }

        public float DistanceTo(Vector2 position, Axis axis)
        {
            return PositionInParent.DistanceTo(position, axis);
        }

        public bool IsSnapDistance(Vector2 position, Axis axis)
        {
            // The comparison is strict, so a point exactly SnapDistance away does not snap.
            return DistanceTo(position, axis) < SnappingConstants.SnapDistance;
        }

        public void RefreshPosition(ItemBase parent)
        {
            PositionInParent = GetDynamicPosition(parent);

            if (Debug)
            {
                DebugPoint.transform.localPosition = PositionInParent;
            }
        }

        /// <summary>
        /// Returned as a Vector3, and callers that store it as a Vector2 drop z.
        /// </summary>
        public Vector3 GetDynamicPosition(ItemBase parent)
        {
            return Owner.GetAnchorPositionIn(AnchorInItem, parent);
        }

        public Pair<Vector2>? GetIntersections(Rect rect, Axis axis)
        {
            return axis == Axis.X ? GetIntersectionsHorizontal(rect) : GetIntersectionsVertical(rect);
        }

        public void ShowLine(Axis axis, ItemBase from, ItemBase to)
        {
            var parent = SnappingUtil.GetSharedParent(from, to);

            // Drawn in the space shared by both items, spanning the owner's bounds along the axis.
            var intersections = GetIntersections(Owner.GetBoundsIn(parent), axis);
            if (intersections == null) return;

            Owner.ParentArtboard.Container().Workspace.SnapGuides
              .Show(parent, intersections.Value.Item1, intersections.Value.Item2, from, to);
        }

        public Pair<Vector2>? GetIntersectionsVertical(Rect rect)
        {
            // Crossings with the rect's top and bottom edges; if either is null, there is no pair.
            var top = VectorUtil.Intersection(PositionInParent, PositionInParent + Vector2.up, rect.LeftTop(), rect.RightTop());
            var bottom = VectorUtil.Intersection(PositionInParent, PositionInParent + Vector2.down, rect.LeftBottom(), rect.RightBottom());

            // Order matters, because ItemSnapPoints.ShowLine compares the Item1 values as starts
            // and the Item2 values as ends.
            return GetPair(bottom, top);
        }

        public Pair<Vector2>? GetIntersectionsHorizontal(Rect rect)
        {
            var left = VectorUtil.Intersection(PositionInParent, PositionInParent + Vector2.left, rect.LeftTop(), rect.LeftBottom());
            var right = VectorUtil.Intersection(PositionInParent, PositionInParent + Vector2.right, rect.RightTop(), rect.RightBottom());

            return GetPair(left, right);
        }

        static Pair<Vector2>? GetPair(Vector2? left, Vector2? right)
        {
            return left == null || right == null ? (Pair<Vector2>?)null : new Pair<Vector2>(left.Value, right.Value);
        }
    }
}
