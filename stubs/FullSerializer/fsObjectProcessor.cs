// Stands in for the FullSerializer library (not served by any registry): fsObjectProcessor, a hook
// that the serializer calls for each value whose declared type it accepts, after the value is
// written to JSON and before it is read back.
using System;

namespace FullSerializer
{
    public abstract class fsObjectProcessor
    {
        public abstract bool CanProcess(Type type);

        // The node as written, "$type" entry included; the processor may change or replace it.
        public virtual void OnAfterSerialize(Type storageType, object instance, ref fsData data)
        {
        }

        // The node as read, before its "$type" entry is looked up.
        public virtual void OnBeforeDeserialize(ref fsData data)
        {
        }
    }
}
