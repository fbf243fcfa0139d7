/*
 * Returns the perpendicular 2D axis: X maps to Y, and any other value maps to X.
 */
namespace Assets.Telriren.UnityUtils.Geometry
{
    public static class AxisExtensions
    {
        public static Axis Other2D(this Axis axis)
        {
            return axis == Axis.X ? Axis.Y : Axis.X;
        }
    }
}
