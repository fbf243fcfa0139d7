/*
 * Animates one named property of an item from the value read at initialization to a given end
 * value, between a start and an end time. Update accumulates elapsed time; once the start time is
 * reached, each step computes a clamped ratio, eases it, interpolates through a type-based
 * interpolator and writes the result to the item and to its parent artboard.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Mokus.Interfaces;
using Assets.Telriren.UnityUtils.Utils;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class PropertyTweener : IUpdatable
    {
        protected ItemBase Item;
        protected string PropertyName;

        protected float StartTime;
        protected float EndTime;
        protected float CurrentTime;

        protected object StartValue;
        protected object EndValue;

        protected IEasing Easing;

        protected TypeInterpolator Interpolator;

        protected ItemBase Target;

        public PropertyTweener()
        {
        }
        
        public bool IsFinished
        {
            get { return CurrentTime >= EndTime; }
        }

        public virtual void Initialize(ItemBase item, ItemBase target, string propertyName, float startTime, float endTime, object endValue, IEasing easing)
        {
            Item = item;
            Target = target;
            PropertyName = propertyName;

            StartTime = startTime;
            EndTime = endTime;
            
            StartValue = ReflectUtil.GetValue(item, propertyName);
            EndValue = endValue;
            
            Easing = easing;

            // The interpolator is chosen from the start value's runtime type, so an unsupported
            // type throws during Initialize rather than mid-animation.
            Interpolator = GetInterpolator(StartValue);
        }

        protected virtual TypeInterpolator GetInterpolator(object startValue)
        {
            TypeInterpolator interpolator = Interpolators.Get(startValue);
            return interpolator;
        }

        /// <summary>
        /// CurrentTime starts at zero and only grows; the Update that crosses EndTime still applies
        /// the value before IsFinished turns true.
        /// </summary>
        public void Update(float time)
        {
            CurrentTime += time;
            if (CurrentTime >= StartTime)
            {
                TweenValue();
            }
        }

        protected virtual void TweenValue()
        {
            // A transition of no length jumps to its end value.
            var duration = EndTime - StartTime;
            // Example: StartTime 0.2, EndTime 0.7 and CurrentTime 0.45 give ratio 0.5; any time
            // past 0.7 clamps to 1.
            var ratio = duration > 0 ? ((CurrentTime - StartTime) / duration).Clamp(0f, 1f) : 1f;
            if (Easing != null)
            {
                ratio = Easing.Ease(ratio);
            }
            object value = Interpolator.Lerp(StartValue, EndValue, ratio);
            
            ApplyValue(value);
        }

        private void ApplyValue(object value)
        {
            Item.SetPropertyValue(PropertyName, value);
            // The same value written to the item is also passed to its parent artboard.
            Item.ParentArtboard.SetAnimationValue(Item, PropertyName, value);
        }
    }
    
    
}
