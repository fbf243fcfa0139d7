/*
 * Lists the two directions items can be distributed along.
 */
namespace Assets.Brabedex.Scripts.Positioning
{
    public enum DistributeDirection
    {
        Horizontal,
        Vertical
    }
}
