/*
 * Mutable threshold below which a point snaps to a guide on one axis.
 */
namespace Assets.Brabedex.Scripts.Snapping
{
    public static class SnappingConstants
    {
        public static float SnapDistance = 5;
    }
}
