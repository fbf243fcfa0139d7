// Stands in for the FullSerializer library (not served by any registry): fsPrimitiveConverter
// writes booleans, numbers, characters and strings as JSON scalars and reads them back; asked for
// an object, it gives the scalar's own value (bool, long, double or string).
using System;
using System.Globalization;

namespace FullSerializer.Internal
{
    public class fsPrimitiveConverter : fsConverter
    {
        /// <summary>
        /// Decimal isn't primitive, so in this stub it goes to another converter. The library's
        /// fsPrimitiveConverter accepts decimal as well.
        /// </summary>
        public override bool CanProcess(Type type)
        {
            return type.IsPrimitive || type == typeof(string);
        }

        internal override object CreateInstance(Type type)
        {
            return null;
        }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            switch (instance)
            {
                case bool value:
                    serialized = new fsData(value);
                    break;
                case string value:
                    serialized = new fsData(value);
                    break;
                case char value:
                    serialized = new fsData(value.ToString());
                    break;
                case float value:
                    // Through the shortest text that reads back as the same float, so 0.1f is
                    // written 0.1 rather than 0.10000000149011612.
                    serialized = new fsData(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                    break;
                case double value:
                    serialized = new fsData(value);
                    break;
                default:
                    serialized = new fsData(Convert.ToInt64(instance, CultureInfo.InvariantCulture));
                    break;
            }

            return fsResult.Success;
        }

        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (storageType == typeof(object))
            {
                switch (data.Type)
                {
                    case fsDataType.Boolean:
                        instance = data.AsBool;
                        return fsResult.Success;
                    case fsDataType.Int64:
                        instance = data.AsInt64;
                        return fsResult.Success;
                    case fsDataType.Double:
                        instance = data.AsDouble;
                        return fsResult.Success;
                    case fsDataType.String:
                        instance = data.AsString;
                        return fsResult.Success;
                }

                return FailExpectedType(data, fsDataType.Boolean, fsDataType.Int64, fsDataType.Double, fsDataType.String);
            }

            if (storageType == typeof(bool))
            {
                if (!data.IsBool)
                    return FailExpectedType(data, fsDataType.Boolean);
                instance = data.AsBool;
                return fsResult.Success;
            }

            if (storageType == typeof(string) || storageType == typeof(char))
            {
                if (!data.IsString)
                    return FailExpectedType(data, fsDataType.String);
                instance = storageType == typeof(string) ? (object) data.AsString : data.AsString[0];
                return fsResult.Success;
            }

            object number;
            if (data.IsInt64)
                number = data.AsInt64;
            else if (data.IsDouble)
                number = data.AsDouble;
            else if (data.IsString)
                // NaN and the infinities are written as strings.
                number = double.Parse(data.AsString, CultureInfo.InvariantCulture);
            else
                return FailExpectedType(data, fsDataType.Int64, fsDataType.Double);

            instance = Convert.ChangeType(number, storageType, CultureInfo.InvariantCulture);
            return fsResult.Success;
        }
    }
}
