using System.Collections.Generic;
using Mokus.Interfaces;
using UnityEngine;

namespace Mokus2D.Effects.Tweening
{
    // Runs the tweens it starts when its owner updates it. A tween acts on the target given to Start, or
    // else on the tweener's own target; tags group tweens so that they can be stopped together.
    public class Tweener : IUpdatable
    {
        public const float DefaultTime = 0.3f;

        private readonly object _target;
        private readonly List<TweenObject> _tweens = new List<TweenObject>();

        public Tweener(object target)
        {
            _target = target;
        }

        public TweenObject Start(float time, int? tag = null, object target = null)
        {
            var tween = new TweenObject(target ?? _target, time, tag);
            _tweens.Add(tween);
            return tween;
        }

        public TweenObject Start(float time, object target)
        {
            return Start(time, null, target);
        }

        public TweenObject Tween<TObject>(object target, GetSetValue<TObject, Vector2> property, Vector2 value)
        {
            return Start(DefaultTime, target).Tween(property, value);
        }

        public void Stop()
        {
            _tweens.Clear();
        }

        public void Stop(int tag)
        {
            _tweens.RemoveAll(t => t.Tag == tag);
        }

        public void Update(float time)
        {
            foreach (TweenObject tween in _tweens.ToArray())
            {
                if (_tweens.Contains(tween))
                {
                    tween.Update(time);
                    if (tween.IsFinished)
                    {
                        _tweens.Remove(tween);
                    }
                }
            }
        }
    }
}
