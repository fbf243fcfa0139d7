// Stands in for the FullSerializer library (not served by any registry): fsListConverter writes an
// array or any ICollection<T> (lists, sets ...) as a JSON array and reads it back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace FullSerializer.Internal
{
    internal class fsListConverter : fsConverter
    {
        public override bool CanProcess(Type type)
        {
            // Only arrays and types implementing ICollection<T> are taken here, whereas
            // FullSerializer's collection converter accepts any IEnumerable type that has an Add
            // method.
            return type.IsArray || fsReflectionUtility.GetInterface(type, typeof(ICollection<>)) != null;
        }

        internal override object CreateInstance(Type type)
        {
            return type.IsArray ? null : base.CreateInstance(type);
        }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            Type elementType = GetElementType(instance.GetType());
            fsResult result = fsResult.Success;
            serialized = fsData.CreateList(0);
            foreach (object item in (IEnumerable) instance)
            {
                result += Serializer.TrySerialize(elementType, item, out fsData itemData);
                serialized.AsList.Add(itemData ?? fsData.Null);
            }

            return result;
        }

        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsList)
                return FailExpectedType(data, fsDataType.Array);

            Type elementType = GetElementType(storageType);
            fsResult result = fsResult.Success;
            var items = new List<object>();
            foreach (fsData itemData in data.AsList)
            {
                object item = null;
                result += Serializer.TryDeserialize(itemData, elementType, ref item);
                items.Add(item);
            }

            if (storageType.IsArray)
            {
                var array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(items[i], i);
                instance = array;
                return result;
            }

            Type collectionType = fsReflectionUtility.GetInterface(storageType, typeof(ICollection<>));
            collectionType.GetMethod("Clear").Invoke(instance, null);
            var add = collectionType.GetMethod("Add");
            foreach (object item in items)
                add.Invoke(instance, new[] { item });
            return result;
        }

        private static Type GetElementType(Type type)
        {
            return type.IsArray
                ? type.GetElementType()
                : fsReflectionUtility.GetInterface(type, typeof(ICollection<>)).GetGenericArguments()[0];
        }
    }
}
