/*
 * Serializes property dictionaries so primitive, enum and string values stay plain JSON while
 * other values carry their runtime type. When every serialized key is a string the output is a
 * JSON object, otherwise a list of Key/Value objects; TryDeserialize accepts both shapes and feeds
 * each entry through DeserializeEntry, stopping at the first failure. Pairs with a null key or
 * value go through ICollection Add, others through the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;

namespace Brabedex.Scripts.Serialization.Converters {
	public class PropertiesDictionaryConverter : fsDictionaryConverter {
		public override bool CanProcess(Type type) {
			return type == typeof(Dictionary<string, object>) || type == typeof(global::Assets.Brabedex.Scripts.WorkspaceItems.Properties);
		}

		public override fsResult TrySerialize(object instance_, out fsData serialized, Type storageType) {
			serialized = fsData.Null;
			fsResult result = fsResult.Success;
			IDictionary instance = (IDictionary) instance_;
			Type keyStorageType, valueStorageType;
			GetKeyValueTypes(instance.GetType(), out keyStorageType, out valueStorageType);
			var enumerator = instance.GetEnumerator();
			bool allStringKeys = true; // can we use a JSON dictionary
			List<fsData> keys = new List<fsData>(instance.Count);
			List<fsData> values = new List<fsData>(instance.Count);
			while(enumerator.MoveNext())
{
				fsData keyData;
				result += Serializer.TrySerialize(keyStorageType, enumerator.Key, out keyData);
				if (result.Failed) {
					return result;
				}
				// Using object as storage type for other values makes the serializer record their
				// concrete type, so a nested object reads back as its real class; null values are
				// serialized as object too.
				Type itemType = enumerator.Value?.GetType() ?? typeof(object);
				if (!itemType.IsPrimitive && !itemType.IsEnum && itemType != typeof(string)) {
					itemType = typeof(object);
				}
				fsData valueData;
				result += Serializer.TrySerialize(itemType, enumerator.Value, out valueData);
				if (result.Failed) {
					return result;
				}
				keys.Add(keyData);
				values.Add(valueData);
				// A single non-string key, such as an int key written as a number, switches the
				// whole output to the list form.
				allStringKeys &= keyData.IsString;
			}
			if (allStringKeys) {
				serialized = fsData.CreateDictionary();
				Dictionary<string, fsData> serializedMap = serialized.AsDictionary;
				for (int i = 0; i < keys.Count; ++i) {
					Dictionary<string, fsData> serializedMap2 = serializedMap;
					fsData fsData = keys[i];
					serializedMap2[fsData.AsString] = values[i];
				}
			}
			else {
				serialized = fsData.CreateList(keys.Count);
				List<fsData> serializedList = serialized.AsList;
				for (int j = 0; j < keys.Count; ++j) {
					serializedList.Add(new fsData(new Dictionary<string, fsData> {
						["Key"] = keys[j],
						["Value"] = values[j]
					}));
				}
			}
			return result;
		}

		public override fsResult TryDeserialize(fsData data, ref object instance_, Type storageType) {
			IDictionary instance= (IDictionary) instance_;
			fsResult result = fsResult.Success;
			Type keyStorageType, valueStorageType;
			GetKeyValueTypes(instance.GetType(), out keyStorageType, out valueStorageType);
			// In the list form each element must be an object holding both Key and Value fields.
			if (data.IsList) {
				List<fsData> serializedList = data.AsList;
				for (int i = 0; i < serializedList.Count; ++i) {
					fsData entry = serializedList[i];
					result += CheckType(entry, fsDataType.Object);
					if (result.Failed) {
						return result;
					}
					result += CheckKey(entry, "Key", out fsData key);
					if (result.Failed) {
						return result;
					}
					result += CheckKey(entry, "Value", out fsData value);
					if (result.Failed) {
						return result;
					}
					// A true return means a step failed and result already holds that failure.
					if (DeserializeEntry(key, keyStorageType, value, valueStorageType, instance, ref result)) {
						return result;
					}
				}
				return result;
			}
			if (data.IsDictionary) {
				var dict = data.AsDictionary;
				foreach (var kv in dict) {
					// Skips serializer metadata keys such as $type so they don't become
					// properties.
					if (fsSerializer.IsReservedKeyword(kv.Key)) continue;
					fsData key = new fsData(kv.Key);
					fsData value = kv.Value;
					if (DeserializeEntry(key, keyStorageType, value, valueStorageType, instance, ref result)) {
						return result;
					}
				}
				return result;
			}
			return FailExpectedType(data, fsDataType.Array, fsDataType.Object);
		}

		private bool DeserializeEntry(fsData keyData, Type keyStorageType, fsData valueData, Type valueStorageType,
			IDictionary instance, ref fsResult result) {
			object dictKey = null;
			object dictValue = null;
			fsResult tmp;
			// Each step adds to the running result so warnings from earlier entries are kept,
			// while tmp shows whether this step failed.
			result = tmp = result + Serializer.TryDeserialize(keyData, keyStorageType, ref dictKey);
			if (tmp.Failed) {
				return true;
			}
			// Non-object values are read as the type their JSON kind maps to, ignoring the
			// declared value type, so a JSON integer comes back as long, not int.
			if (!valueData.IsDictionary) {
				result = tmp = result + Serializer.TryDeserialize(valueData, valueData.Type.GetValueType(), typeof(fsPrimitiveConverter), ref dictValue);
				if (tmp.Failed) {
					return true;
				}
			}
			else {
				// Objects go through the declared value type, letting a $type field pick the
				// concrete class.
				result = tmp = result + Serializer.TryDeserialize(valueData, valueStorageType, ref dictValue);
				if (tmp.Failed) {
					return true;
				}
			}
			AddItemToDictionary(instance, dictKey, dictValue);
			return false;
		}

		private fsResult AddItemToDictionary(IDictionary dictionary, object key, object value) {
			// A null key or value is added through the generic ICollection Add with an element
			// built from its element type, such as KeyValuePair<string, object>; non-null pairs
			// use the indexer, which overwrites a duplicate key.
			if (key == null || value == null) {
				Type icollectionType = fsReflectionUtility.GetInterface(dictionary.GetType(), typeof(ICollection<>));
				if (icollectionType == null) {
					return fsResult.Warn(dictionary.GetType() + " does not extend ICollection");
				}
				object container = Activator.CreateInstance(icollectionType.GetGenericArguments()[0], key, value);
				fsPortableReflection.GetFlattenedMethod(icollectionType, "Add").Invoke(dictionary, new[] {container});
				return fsResult.Success;
			}
			dictionary[key] = value;
			return fsResult.Success;
		}

		/// <summary>
		/// Reads key and value types from the generic IDictionary interface, falling back to object
		/// for both when there is none.
		/// </summary>
		private static void GetKeyValueTypes(Type dictionaryType, out Type keyStorageType, out Type valueStorageType) {
			Type dictionaryInterface = fsReflectionUtility.GetInterface(dictionaryType, typeof(IDictionary<,>));
			if (dictionaryInterface != null) {
				Type[] genericArguments = dictionaryInterface.GetGenericArguments();
				keyStorageType = genericArguments[0];
				valueStorageType = genericArguments[1];
				return;
			}
			keyStorageType = typeof(object);
			valueStorageType = typeof(object);
		}
	}
}
