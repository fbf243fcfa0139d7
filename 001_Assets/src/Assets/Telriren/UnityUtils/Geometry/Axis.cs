/*
 * Names the two 2D axes. The values 0 and 1 match Vector2's component indexes for x and y.
 */
namespace Assets.Telriren.UnityUtils.Geometry
{
    public enum Axis
    {
        X = 0,
        Y = 1
    }
}
