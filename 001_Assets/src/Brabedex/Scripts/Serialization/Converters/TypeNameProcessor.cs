/*
 * Base for processors that rewrite the $type field of serialized objects: OnAfterSerialize maps it
 * through SerializeTypeName after writing and OnBeforeDeserialize through DeserializeTypeName
 * before reading, so subclasses supply only the string mapping.
 */
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;

namespace Brabedex.Scripts.Serialization.Converters {
	public abstract class TypeNameProcessor : fsObjectProcessor {
		public static readonly string TypeField = "$type";

		protected abstract string SerializeTypeName(string typeName);
		protected abstract string DeserializeTypeName(string typeName);

		/// <summary>
		/// Applies to every non-primitive type; ProcessData then ignores data that is not a JSON
		/// object or has no $type.
		/// </summary>
		public override bool CanProcess(System.Type type) {
			return !type.IsPrimitive;
		}

		public override void OnAfterSerialize(System.Type storageType, object instance, ref fsData data) {
			base.OnAfterSerialize(storageType, instance, ref data);
			ProcessData(data, false);
		}

		public override void OnBeforeDeserialize(ref fsData data) {
			base.OnBeforeDeserialize(ref data);
			ProcessData(data, true);
		}

		private void ProcessData(fsData data, bool isDeserialize) {
			if (data.IsDictionary) {
				Dictionary<string, fsData> dictionary = data.AsDictionary;
				fsData json;
				if ((json = dictionary.TryGetValue(TypeField)) != null) {
					var typeName = isDeserialize ? DeserializeTypeName(json.AsString) : SerializeTypeName(json.AsString);
					// A null from the subclass means no mapping, leaving the stored name
					// unchanged.
					if (typeName != null) {
						dictionary[TypeField] = new fsData(typeName);
					}
				}
			}
		}
	}
}
