namespace Mokus2D.Effects.Tweening
{
    // Reads and writes one value of an object whose type the holder doesn't know.
    public abstract class GetSetValue<TValue>
    {
        public abstract TValue GetValue(object target);

        public abstract void SetValue(object target, TValue value);
    }
}
