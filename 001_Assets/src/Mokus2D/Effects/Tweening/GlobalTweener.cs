using UnityEngine;

namespace Mokus2D.Effects.Tweening
{
    // A tweener for tweens that no behaviour owns, run by a behaviour of its own that lives across scenes.
    public static class GlobalTweener
    {
        private static TweenerBehaviour _runner;

        public static TweenObject Start(float time, object target)
        {
            if (_runner == null)
            {
                _runner = new GameObject(nameof(GlobalTweener)).AddComponent<TweenerBehaviour>();
                Object.DontDestroyOnLoad(_runner.gameObject);
            }
            return _runner.Tweener.Start(time, target);
        }

        public static void Stop()
        {
            if (_runner != null)
            {
                _runner.Tweener.Stop();
            }
        }
    }
}
