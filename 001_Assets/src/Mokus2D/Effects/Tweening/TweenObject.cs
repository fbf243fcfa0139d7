/*
 * Animates any number of properties of one target together. Each Tween call queues a closure that
 * interpolates from a start value to its end, and Update drives all of them with one eased ratio
 * taken from the shared elapsed time. Start values are read on the first Update, not when the
 * tween is built, so the tween can be configured before it runs. When the ratio reaches 1, the
 * SetAfter setters run in the order they were added, and then the OnComplete actions run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mokus2D.Effects.Tweening
{
    // Moves properties of one target from the values they have when it starts to the given ones over
    // Time seconds, eased; then sets the SetAfter values and calls the OnComplete actions.
    public class TweenObject
    {
        private readonly object _target;
        private readonly List<Action<float>> _properties = new List<Action<float>>();
        private readonly List<Action> _after = new List<Action>();
        private Func<float, float> _easing;
        private Action _complete;
        private float _elapsed;

        public TweenObject(object target, float time, int? tag)
        {
            _target = target;
            Time = time;
            Tag = tag;
        }

        public float Time { get; }

        public int? Tag { get; }

        public bool IsFinished { get; private set; }

        public TweenObject Tween<TObject>(GetSetValue<TObject, float> property, float value)
        {
            return Add(property, value, Mathf.LerpUnclamped);
        }

        public TweenObject Tween<TObject>(GetSetValue<TObject, Vector2> property, Vector2 value)
        {
            return Add(property, value, Vector2.LerpUnclamped);
        }

        public TweenObject Tween<TObject>(GetSetValue<TObject, Vector3> property, Vector3 value)
        {
            return Add(property, value, Vector3.LerpUnclamped);
        }

        public TweenObject SetAfter<TObject, TValue>(GetSetValue<TObject, TValue> property, TValue value)
        {
            _after.Add(() => property.SetValue(_target, value));
            return this;
        }

        public TweenObject Ease(Func<float, float> easing)
        {
            _easing = easing;
            return this;
        }

        public TweenObject OnComplete(Action action)
        {
            // Actions are combined into one multicast delegate, so they run in the order they were
            // added.
            _complete += action;
            return this;
        }

        public void Update(float deltaTime)
        {
            _elapsed += deltaTime;
            // The ratio is elapsed time over Time, clamped to 0..1. With Time 0.3 and 0.15 elapsed
            // it is 0.5; once 0.3 or more has passed it stays at 1. A Time of 0 or below gives 1,
            // so the tween finishes on its first Update.
            float ratio = Time > 0 ? Mathf.Clamp01(_elapsed / Time) : 1f;
            float eased = _easing != null ? _easing(ratio) : ratio;
            foreach (Action<float> property in _properties)
            {
                property(eased);
            }
            if (ratio >= 1f)
            {
                IsFinished = true;
                foreach (Action after in _after)
                {
                    after();
                }
                _complete?.Invoke();
            }
        }

        private TweenObject Add<TValue>(GetSetValue<TValue> property, TValue end, Func<TValue, TValue, float, TValue> lerp)
        {
            var started = false;
            TValue start = default;
            _properties.Add(ratio =>
            {
                // The start value is taken on the first call only, so it is whatever the target
                // holds when the tween first runs, not when the tween was set up.
                if (!started)
                {
                    start = property.GetValue(_target);
                    started = true;
                }
                // The unclamped lerp lets an easing that returns below 0 or above 1 overshoot the
                // start or the end.
                property.SetValue(_target, lerp(start, end, ratio));
            });
            return this;
        }
    }
}
