// Stands in for the FullSerializer library (not served by any registry): fsDictionaryConverter
// writes an IDictionary<TKey, TValue> as a JSON object when every key is written as a string, else
// as an array of {"Key", "Value"} objects, and reads either form back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace FullSerializer.Internal
{
    public class fsDictionaryConverter : fsConverter
    {
        public override bool CanProcess(Type type)
        {
            return fsReflectionUtility.GetInterface(type, typeof(IDictionary<,>)) != null;
        }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            Type[] types = fsReflectionUtility.GetInterface(instance.GetType(), typeof(IDictionary<,>)).GetGenericArguments();
            PropertyInfo keyProperty = null, valueProperty = null;
            fsResult result = fsResult.Success;
            var keys = new List<fsData>();
            var values = new List<fsData>();
            bool allStringKeys = true;
            foreach (object pair in (IEnumerable) instance)
            {
                if (keyProperty == null)
                {
                    keyProperty = pair.GetType().GetProperty("Key");
                    valueProperty = pair.GetType().GetProperty("Value");
                }

                result += Serializer.TrySerialize(types[0], keyProperty.GetValue(pair, null), out fsData key);
                result += Serializer.TrySerialize(types[1], valueProperty.GetValue(pair, null), out fsData value);
                if (result.Failed)
                {
                    serialized = null;
                    return result;
                }

                keys.Add(key);
                values.Add(value ?? fsData.Null);
                allStringKeys &= key.IsString;
            }

            if (allStringKeys)
            {
                serialized = fsData.CreateDictionary();
                for (int i = 0; i < keys.Count; i++)
                    serialized.AsDictionary[keys[i].AsString] = values[i];
            }
            else
            {
                serialized = fsData.CreateList(keys.Count);
                for (int i = 0; i < keys.Count; i++)
                {
                    serialized.AsList.Add(new fsData(new Dictionary<string, fsData>
                    {
                        ["Key"] = keys[i],
                        ["Value"] = values[i]
                    }));
                }
            }

            return result;
        }

        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            Type dictionaryType = fsReflectionUtility.GetInterface(instance.GetType(), typeof(IDictionary<,>));
            Type[] types = dictionaryType.GetGenericArguments();
            MethodInfo setItem = dictionaryType.GetProperty("Item").GetSetMethod();
            fsReflectionUtility.GetInterface(dictionaryType, typeof(ICollection<>)).GetMethod("Clear").Invoke(instance, null);

            fsResult result = fsResult.Success;
            if (data.IsDictionary)
            {
                foreach (var pair in data.AsDictionary)
                {
                    if (!fsSerializer.IsReservedKeyword(pair.Key))
                        result += AddEntry(instance, setItem, types, new fsData(pair.Key), pair.Value);
                }

                return result;
            }

            if (!data.IsList)
                return FailExpectedType(data, fsDataType.Object, fsDataType.Array);
            foreach (fsData entry in data.AsList)
            {
                result += CheckKey(entry, "Key", out fsData key) + CheckKey(entry, "Value", out fsData value);
                if (result.Failed)
                    return result;
                result += AddEntry(instance, setItem, types, key, value);
            }

            return result;
        }

        private fsResult AddEntry(object dictionary, MethodInfo setItem, Type[] types, fsData keyData, fsData valueData)
        {
            object key = null, value = null;
            fsResult result = Serializer.TryDeserialize(keyData, types[0], ref key)
                              + Serializer.TryDeserialize(valueData, types[1], ref value);
            if (!result.Failed)
                setItem.Invoke(dictionary, new[] { key, value });
            return result;
        }
    }
}
