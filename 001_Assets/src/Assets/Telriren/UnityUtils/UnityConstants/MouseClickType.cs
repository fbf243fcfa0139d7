/*
 * Tells a single click from a double click.
 */
namespace Assets.Telriren.UnityUtils.UnityConstants
{
    public enum MouseClickType
    {
        Single,
        Double
    }
}
