using UnityEngine;

namespace Mokus2D.Effects.Tweening
{
    public static class TweenExtensions
    {
        // Tweens a property of a component over the default time on the global tweener.
        public static TweenObject Tween<TObject>(this TObject target, GetSetValue<TObject, float> property, float value)
            where TObject : Component
        {
            return GlobalTweener.Start(Tweener.DefaultTime, target).Tween(property, value);
        }
    }
}
