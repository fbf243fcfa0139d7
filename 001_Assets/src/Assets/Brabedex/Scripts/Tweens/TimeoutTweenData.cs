/*
 * Tween that changes nothing and finishes once accumulated update time reaches the timeout, so it
 * acts as a delay in a tweener's queue.
 */
namespace Assets.Brabedex.Scripts.Tweens
{
    public class TimeoutTweenData : ITweenData
    {
        private readonly float _timeout;
        private float _timeElapsed;

        public TimeoutTweenData(float timeout)
        {
            _timeout = timeout;
        }
        
        public bool IsFinished
        {
            get { return _timeElapsed >= _timeout; }
        }


        public void Update(float time)
        {
            _timeElapsed += time;
        }
    }
}
