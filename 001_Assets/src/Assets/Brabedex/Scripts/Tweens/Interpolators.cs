/*
 * Holds one interpolator per exact runtime type, all registered in the static constructor, and
 * looks one up by a value's type. Lerp picks the interpolator from the from value alone, so the to
 * value must cast to that same type.
 */
using System;
using System.Collections.Generic;

namespace Assets.Brabedex.Scripts.Tweens
{
    public static class Interpolators
    {
        private static readonly Dictionary<Type, TypeInterpolator> TypeInterpolators =
            new Dictionary<Type, TypeInterpolator>();

        static Interpolators()
        {
            Add(new FloatInterpolator());
            Add(new DoubleInterpolator());
            Add(new Color32Interpolator());
            Add(new SerializableColorInterpolator()); 
            Add(new SerializableVector2Interpolator());
            Add(new RectInterpolator());
        }

        public static TypeInterpolator Get(object value)
        {
            // The lookup is by exact runtime type, so a subclass of a registered type throws here,
            // and a null value throws at GetType.
            if (!TypeInterpolators.ContainsKey(value.GetType()))
            {
                throw new Exception("No interpolator for type " + value.GetType().Name);
            }

            return TypeInterpolators[value.GetType()];
        }

        public static object Lerp(object from, object to, float ratio)
        {
            var interpolator = Get(from);
            try
            {
                return interpolator.Lerp(from, to, ratio);
            }
            catch (Exception e)
            {
                // Logs a failure such as an invalid cast of the to value, then rethrows it
                // unchanged.
                Console.WriteLine(e);
                throw;
            }
        }

        private static void Add(TypeInterpolator interpolator)
        {
            // Dictionary.Add throws if a second interpolator reports the same type.
            TypeInterpolators.Add(interpolator.InterpolatedType, interpolator);
        }
    }
}
