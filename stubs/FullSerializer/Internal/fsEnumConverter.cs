// Stands in for the FullSerializer library (not served by any registry): fsEnumConverter writes an
// enum value by its name ("A, B" for a combination of flags) and reads it back.
using System;

namespace FullSerializer.Internal
{
    internal class fsEnumConverter : fsConverter
    {
        public override bool CanProcess(Type type)
        {
            return type.IsEnum;
        }

        internal override object CreateInstance(Type type)
        {
            return null;
        }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            serialized = new fsData(instance.ToString());
            return fsResult.Success;
        }

        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (data.IsInt64)
            {
                instance = Enum.ToObject(storageType, data.AsInt64);
                return fsResult.Success;
            }

            if (!data.IsString)
                return FailExpectedType(data, fsDataType.String);
            try
            {
                instance = Enum.Parse(storageType, data.AsString);
                return fsResult.Success;
            }
            catch (ArgumentException)
            {
                return fsResult.Fail($"\"{data.AsString}\" is no value of {storageType}");
            }
        }
    }
}
