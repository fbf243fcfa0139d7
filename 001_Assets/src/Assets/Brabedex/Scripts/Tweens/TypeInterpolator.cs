/*
 * The generic subclass adapts a typed Lerp to the untyped base contract, reporting T as its type
 * and casting both object arguments to T before calling the typed version.
 */
using System;

namespace Assets.Brabedex.Scripts.Tweens
{
    public abstract class TypeInterpolator<T> : TypeInterpolator
    {
        protected abstract T Lerp(T start, T end, float amount);

        public override Type InterpolatedType
        {
            get { return typeof(T); }
        }
        
        public override object Lerp(object start, object end, float amount)
        {
            return Lerp((T)start, (T)end, amount);
        }
    }

    public abstract class TypeInterpolator
    {
        public abstract Type InterpolatedType { get; }
        public abstract object Lerp(object start, object end, float amount);
    }
}
