/*
 * Pairs a grid guide with one of an item's snap points on a single axis and works out, at
 * construction, how far the item must move to line them up. Offset is signed (guide minus point)
 * and Distance is its absolute value, which is what nearest-pair selection compares.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Snapping
{
    public struct GuideAndPoint
    {
        public readonly SnapPoint Guide;
        public readonly SnapPoint ItemPoint;
        public readonly Axis Axis;
        public readonly float Distance;
        public readonly float Offset;

        public GuideAndPoint(SnapPoint guide, SnapPoint itemPoint, Axis axis, ItemBase parent)
        {
            Guide = guide;
            ItemPoint = itemPoint;
            Axis = axis;
            Distance = -1;
            Offset = 0;

            Distance = 0;

            if (IsValid)
            {
                // Example: a guide at x=100 and a point at x=97 give Offset 3 and Distance 3, and
                // adding Offset to the owner's position closes the gap.
                Offset = Guide.PositionInParent.Get(axis) - itemPoint.GetDynamicPosition(parent).Get(axis);
            }

            Distance = Offset.Abs();
        }

        public bool IsValid { get { return Guide != null && ItemPoint != null; } }
    }
}
