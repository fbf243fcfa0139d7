using UnityEngine;

namespace Mokus2D.Effects.Tweening
{
    public static class TweenExtensions
    {
        // Tweens a property of a component over the default time, run by a TweenerBehaviour on its object.
        public static TweenObject Tween<TObject>(this TObject target, GetSetValue<TObject, float> property, float value)
            where TObject : Component
        {
            var behaviour = target.GetComponent<TweenerBehaviour>();
            if (behaviour == null)
            {
                behaviour = target.gameObject.AddComponent<TweenerBehaviour>();
            }
            return behaviour.Tweener.Start(Tweener.DefaultTime, target).Tween(property, value);
        }
    }
}
