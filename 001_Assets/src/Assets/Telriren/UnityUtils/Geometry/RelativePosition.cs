/*
 * Names the four sides: left, right, top and bottom.
 */
namespace Assets.Telriren.UnityUtils.Geometry
{
    public enum RelativePosition
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
