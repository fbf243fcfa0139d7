// Stands in for the FullSerializer library (not served by any registry): fsConverter, the base of
// every converter, which turns the values of the types it accepts into fsData and back.
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace FullSerializer
{
    public abstract class fsConverter
    {
        // The serializer that the converter belongs to; nested values go back through it.
        public fsSerializer Serializer { get; internal set; }

        public abstract bool CanProcess(Type type);

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);

        // The object that TryDeserialize fills, made before it is called: with the parameterless
        // constructor when the type has one, else left uninitialized. Converters that make their
        // value themselves return null.
        internal virtual object CreateInstance(Type type)
        {
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return FormatterServices.GetUninitializedObject(type);
        }

        protected fsResult CheckType(fsData data, fsDataType type)
        {
            return data.Type == type ? fsResult.Success : fsResult.Fail($"Expected {type}, got {data.Type}");
        }

        protected fsResult CheckKey(fsData data, string key, out fsData subitem)
        {
            subitem = null;
            if (!data.IsDictionary || !data.AsDictionary.TryGetValue(key, out subitem))
                return fsResult.Fail($"No \"{key}\" entry in the JSON object");
            return fsResult.Success;
        }

        protected fsResult FailExpectedType(fsData data, params fsDataType[] types)
        {
            return fsResult.Fail($"Expected {string.Join(" or ", types)}, got {data.Type}");
        }
    }
}
