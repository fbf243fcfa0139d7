/*
 * Puts a typed getter and setter behind the untyped base, so code that holds only an object target
 * can read and write the value.
 */
using System;

namespace Mokus2D.Effects.Tweening
{
    // A property of TObject given by its getter and setter.
    public class GetSetValue<TObject, TValue> : GetSetValue<TValue>
    {
        private readonly Func<TObject, TValue> _getter;
        private readonly Action<TObject, TValue> _setter;

        public GetSetValue(Func<TObject, TValue> getter, Action<TObject, TValue> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public override TValue GetValue(object target)
        {
            // The target has to be a TObject; any other type throws InvalidCastException at this
            // cast.
            return _getter((TObject)target);
        }

        public override void SetValue(object target, TValue value)
        {
            _setter((TObject)target, value);
        }
    }
}
