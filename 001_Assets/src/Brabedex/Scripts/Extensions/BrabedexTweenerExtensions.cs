/*
 * Shortcut extensions that start a Tweener with the app's default or fast duration, with an
 * optional tag or target. One also adds a single float-property tween to the value given.
 */
using Brabedex.Scripts.Constants;
using Mokus2D.Effects.Tweening;
using UnityEngine.Assertions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.Constants;

namespace Brabedex.Scripts.Extensions
{
    public static class BrabedexTweenerExtensions
    {
        public static TweenObject Start(this Tweener tweener, int? tag = null)
        {
            return tweener.Start(EffectConstants.DefaultTime, tag, null);
        }

        public static TweenObject Fast(this Tweener tweener, int? tag = null)
        {
            return tweener.Start(EffectConstants.FastTime, tag, null);
        }

        public static TweenObject Start(this Tweener tweener, object target)
        {
            return tweener.Start(EffectConstants.DefaultTime, target);
        }

        /// <summary>
        /// Passes both the tag and the target to Start, then tweens the property toward value with
        /// the default duration.
        /// </summary>
        public static TweenObject Tween<TObject>(this Tweener tweener, object target, GetSetValue<TObject, float> property, float value, int? tag = null)
        {
            return tweener.Start(EffectConstants.DefaultTime, tag, target).Tween(property, value);
        }
    }
}
