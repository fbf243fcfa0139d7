/*
 * Declares a tween that Update advances by a time value and that reports when it has finished.
 */
namespace Assets.Brabedex.Scripts.Tweens
{
    public interface ITweenData
    {
        bool IsFinished { get; }

        void Update(float time);
    }
}
