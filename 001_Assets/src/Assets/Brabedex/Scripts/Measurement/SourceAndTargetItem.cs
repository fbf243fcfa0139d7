using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using JetBrains.Annotations;

namespace Assets.Brabedex.Scripts.Measurement
{
    /// <summary>
    /// Stores link to source and target measured items and references for measurement output.
    /// </summary>
    struct SourceAndTargetItem
    {
        /// <summary>
        /// Source measured
        /// </summary>
        [NotNull] public readonly ItemBase Source;

        /// <summary>
        /// Target measured
        /// </summary>
        [NotNull] public readonly ItemBase Target;

        /// <summary>
        /// Measured distance
        /// </summary>
        public readonly float Distance;

        /// <summary>
        /// Creates new source and target item struct.
        /// </summary>
        /// <param name="source">Source measured item</param>
        /// <param name="target">Target measured item</param>
        /// <param name="axis">Axis of measurement</param>
        public SourceAndTargetItem(ItemBase source, ItemBase target, Axis axis)
        {
            Source = source;
            Target = target;
            Distance = source.RectTransform
                .GetWorldBounds()
                .DistanceTo(target.RectTransform.GetWorldBounds(), axis);
        }
    }
}
