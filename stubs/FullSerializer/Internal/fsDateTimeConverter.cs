// Stands in for the FullSerializer library (not served by any registry): fsDateTimeConverter writes
// a DateTime as round-trip ISO 8601 text and reads it back.
using System;
using System.Globalization;

namespace FullSerializer.Internal
{
    internal class fsDateTimeConverter : fsConverter
    {
        public override bool CanProcess(Type type)
        {
            return type == typeof(DateTime);
        }

        internal override object CreateInstance(Type type)
        {
            return null;
        }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            serialized = new fsData(((DateTime) instance).ToString("o", CultureInfo.InvariantCulture));
            return fsResult.Success;
        }

        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsString)
                return FailExpectedType(data, fsDataType.String);
            instance = DateTime.Parse(data.AsString, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return fsResult.Success;
        }
    }
}
