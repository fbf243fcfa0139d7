/*
 * Keeps one snap point per entry in Anchors for a single item, registered in a container's snap
 * grid, and snaps the item to nearby guides while it moves. AddToParent and RemoveFromParent must
 * alternate, because they toggle _inParent and add or remove every point in the grid held in
 * _container. SnapAndShowGuides first shifts the item along X and then along Y by the offset to
 * the nearest guide. It then draws a guide line for each point left within half a unit of a guide.
 */
using System;
using Assets.Brabedex.Scripts.Measurement;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Snapping
{
    public class ItemSnapPoints
    {
        /// <summary>
        /// Tolerance for drawing a guide after snapping: a point whose axis distance to its closest
        /// guide is under 0.5 counts as aligned.
        /// </summary>
        const float SameDistanceDiff = 0.5f;

        static readonly Vector2[] Anchors =
        {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, -1),
            new Vector2(1, -1),
            new Vector2(0.5f, -0.5f)
        };

        /// <summary>
        /// Count of added point sets across all items, raised by AddToParent and lowered by
        /// RemoveFromParent, and logged only when SnapPoint.Debug is on.
        /// </summary>
        static int TotalCount;

        protected readonly ItemBase Owner;
        public readonly SnapPoint[] SnapPoints = new SnapPoint[Anchors.Length];

        bool _inParent;
        /// <summary>
        /// Resolved in AddToParent and reused by RemoveFromParent, so the points leave the same
        /// grid they joined even if the owner's parent changes in between.
        /// </summary>
        ISnapContainer _container;

        public ItemSnapPoints(ItemBase owner)
        {
            Owner = owner;

            for (int i = 0; i < Anchors.Length; i++)
            {
                SnapPoints[i] = new SnapPoint(Owner, Anchors[i]);
            }
        }

        /// <summary>
        /// Does nothing while the set is removed, so a removed set stays out of the grid.
        /// </summary>
        public void TryRefresh()
        {
            if (_inParent)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Removing and re-adding makes each point recompute PositionInParent before it goes back
        /// into the grid's lists, which are sorted by that position. Calling this while not added
        /// throws in the editor or in debug builds.
        /// </summary>
        public void Refresh()
        {
            RemoveFromParent();
            AddToParent();
        }

        public void AddToParent()
        {
            // A second add throws in the editor or in debug builds; elsewhere it returns, so the
            // points are never registered twice.
            if (_inParent)
            {
                ThrowIfEditorOrDebug("Already added to artboard");
                return;
            }

            _container = GetContainer();
            _inParent = true;
            UpdateTotalCount(1);

            foreach (var point in SnapPoints)
            {
                // Each position is refreshed before insertion because the grid sorts by
                // PositionInParent when the point is added.
                point.RefreshPosition(GetParent());
                _container.SnapGrid.Add(point);
            }
        }

        protected virtual ISnapContainer GetContainer()
        {
            // The container is a component on the owner's parent item.
            return GetParent().GetComponent<ISnapContainer>();
        }

        protected virtual ItemBase GetParent()
        {
            return Owner.Parent;
        }

        static void UpdateTotalCount(int change)
        {
            TotalCount += change;
            if (SnapPoint.Debug)
            {
                Debug.Log("snap points count: " + TotalCount);
            }
        }

        public void RemoveFromParent()
        {
            if (!_inParent)
            {
                ThrowIfEditorOrDebug("Already removed from artboard");
                return;
            }

            _inParent = false;
            UpdateTotalCount(-1);

            foreach (var point in SnapPoints)
            {
                _container.SnapGrid.Remove(point);
            }
        }

        /// <summary>
        /// Throws in the editor or in debug builds; in other builds the callers just return.
        /// </summary>
        static void ThrowIfEditorOrDebug(string message)
        {
            if (Application.isEditor || Debug.isDebugBuild)
            {
                throw new Exception(message);
            }
        }

        public void SnapAndShowGuides(ISnapContainer container)
        {
            // Both axes snap before any guide is checked, so the guide checks see the final
            // position.
            Snap(Axis.X, container);
            Snap(Axis.Y, container);

            ShowGuides(Axis.X, container);
            ShowGuides(Axis.Y, container);
        }

        void ShowGuides(Axis axis, ISnapContainer container)
        {
            foreach (var snapPoint in SnapPoints)
            {
                var position = snapPoint.GetDynamicPosition(container.Item);
                var guide = container.SnapGrid.GetClosestPoint(position, axis);
                if (guide != null && guide.DistanceTo(position, axis) < SameDistanceDiff)
                {
                    // The line runs along the other axis: an alignment of X values is drawn as a
                    // line spanning Y.
                    ShowLine(guide, snapPoint, SnappingUtil.OtherAxis(axis), container.Item);
                }
            }
        }

        void Snap(Axis axis, ISnapContainer container)
        {
            var guideAndPoint = GetGuide(axis, container);
            if (guideAndPoint.IsValid)
            {
                // Offset is guide minus point, so adding it puts the chosen point exactly on the
                // guide along this axis.
                Owner.LocalPosition = Owner.LocalPosition.Add(guideAndPoint.Offset, axis);
            }
        }

        void ShowLine(SnapPoint guide, SnapPoint point, Axis axis, ItemBase parent)
        {
            // The line runs from the smaller start to the larger end of the point's axis line
            // crossing both items' bounds. For example, bounds spanning 0..50 and 80..120 on that
            // axis give a line from 0 to 120 that covers both items.
            point.RefreshPosition(parent);

            var intersectionPoints = point.GetIntersections(guide.Owner.GetBoundsIn(parent), axis);
            var pointIntersections = point.GetIntersections(point.Owner.GetBoundsIn(parent), axis);

            // When the axis line misses either item's bounds, no line is drawn.
            if (intersectionPoints == null || pointIntersections == null) return;

            var start = intersectionPoints.Value.Item1.Get(axis) < pointIntersections.Value.Item1.Get(axis) ? intersectionPoints.Value.Item1 : pointIntersections.Value.Item1;
            var end = intersectionPoints.Value.Item2.Get(axis) > pointIntersections.Value.Item2.Get(axis) ? intersectionPoints.Value.Item2 : pointIntersections.Value.Item2;

            _container.Workspace.SnapGuides.Show(parent, start, end, point.Owner, guide.Owner);
        }

        GuideAndPoint GetGuide(Axis axis, ISnapContainer container)
        {
            // Starts from an invalid pair, so if no point has a guide within snap range the result
            // stays invalid and Snap leaves the item in place.
            var result = new GuideAndPoint(null, null, axis, container.Item);

            foreach (var point in SnapPoints)
            {
                var position = point.GetDynamicPosition(container.Item);
                var guide = container.SnapGrid.GetClosestPoint(position, axis);

                var guideAndPoint = new GuideAndPoint(guide, point, axis, container.Item);

                result = Closest(result, guideAndPoint);
            }

            return result;
        }

        GuideAndPoint Closest(GuideAndPoint currentClosest, GuideAndPoint newGuide)
        {
            // Pairs without a guide never win. A tie keeps the earlier point, because only a
            // strictly smaller Distance replaces it.
            if (currentClosest.Guide == null) return newGuide;
            if (newGuide.Guide == null) return currentClosest;

            return newGuide.Distance < currentClosest.Distance ? newGuide : currentClosest;
        }
    }
}
