/*
 * Declares one easing function that maps a float ratio to another float.
 */
namespace Assets.Brabedex.Scripts.Tweens
{
    public interface IEasing
    {
        float Ease(float ratio);
    }
}
