/*
 * Indexes snap points for one container in two lists, one sorted by x and one by y, so the nearest
 * point on an axis comes from the neighbours at the insertion index. The owner's own points join
 * through LocalSnapPoints once Initialize runs. They are re-added whenever a dimension property of
 * the owner changes.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Mokus2D.Util.MathUtils;
using UnitySystem;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Snapping
{
    public class SnapGrid
    {
        readonly ItemBase _owner;
        LocalSnapPoints _localSnapPoints;
        readonly ISnapContainer _container;

        readonly SortedList<SnapPoint> _vertical
          = SortedList<SnapPoint>.Create(Comparisons.NumberComparizon, s => s.PositionInParent.y);

        readonly SortedList<SnapPoint> _horizontal
          = SortedList<SnapPoint>.Create(Comparisons.NumberComparizon, s => s.PositionInParent.x);

        /// <summary>
        /// Probe point that each query overwrites with the query position in order to find the
        /// insertion index, so queries share this state.
        /// </summary>
        readonly SnapPoint _insertPoint = new SnapPoint();

        public SnapGrid(ItemBase owner, ISnapContainer container)
        {
            _owner = owner;
            _container = container;

            // The handler reaches _localSnapPoints, so Initialize must run before any dimension
            // property changes.
            owner.PropertyChangeEvent += OnPropertyChanged;
        }

        public void Initialize()
        {
            _localSnapPoints = new LocalSnapPoints(_owner, _container);
        }

        void RefreshSize()
        {
            _localSnapPoints.Refresh();
        }

        /// <summary>
        /// Each point goes into both lists, and Remove must be given the same instance.
        /// </summary>
        public void Add(SnapPoint snapPoint)
        {
            _vertical.Add(snapPoint);
            _horizontal.Add(snapPoint);
        }

        public void Remove(SnapPoint snapPoint)
        {
            _vertical.Remove(snapPoint);
            _horizontal.Remove(snapPoint);
        }

        public SnapPoint GetClosestPoint(Vector2 position, Axis axis)
        {
            _insertPoint.PositionInParent = position;
            // X queries search the list sorted by x, and Y queries search the list sorted by y.
            var existingPoints = axis == Axis.X ? _horizontal : _vertical;

            return GetByAxis(position, axis, existingPoints);
        }

        public void GetClosestPoints(Vector2 position, out SnapPoint horizontal, out SnapPoint vertical)
        {
            _insertPoint.PositionInParent = position;

            horizontal = GetByAxis(position, Axis.X, _horizontal);
            vertical = GetByAxis(position, Axis.Y, _vertical);
        }

        SnapPoint GetByAxis(Vector2 position, Axis axis, SortedList<SnapPoint> existingPoints)
        {
            // Index of the first point at or after the probe, so the only candidates are the point
            // just before it and the point at it.
            var firstBiggerOrEqual = existingPoints.GetInsertIndex(_insertPoint);

            SnapPoint firstLessOrEqual = null;
            if (firstBiggerOrEqual > 0)
            {
                firstLessOrEqual = existingPoints[firstBiggerOrEqual - 1];
            }

            if (firstBiggerOrEqual <= existingPoints.Count - 1)
            {
                var second = existingPoints[firstBiggerOrEqual];
                // The later neighbour wins only when it is strictly closer. Example: neighbours at
                // 10 and 14 with the position at 12 keep the one at 10.
                if (firstLessOrEqual == null || (second.PositionInParent.Get(axis) - position.Get(axis)).Abs() < (firstLessOrEqual.PositionInParent.Get(axis) - position.Get(axis)).Abs())
                {
                    firstLessOrEqual = second;
                }
            }

            SnapPoint result = null;
            // Even the nearest point is returned only within SnappingConstants.SnapDistance;
            // otherwise the result is null.
            if (firstLessOrEqual != null && firstLessOrEqual.IsSnapDistance(position, axis))
            {
                result = firstLessOrEqual;
            }

            return result;
        }

        void OnPropertyChanged(ItemBase arg1, ItemPropertyData property)
        {
            // Only dimension properties trigger re-registration of the owner's own points.
            if (property.IsDimensionProperty())
            {
                RefreshSize();
            }
        }
    }
}
