/*
 * Writes an empty ISerializableObject as null instead of its fields and uses reflection for
 * anything else. CanProcess returns false, so the serializer never picks it by type lookup; it
 * applies only where a type names it as its converter.
 */
using System;
using FullSerializer;
using FullSerializer.Internal;

namespace Brabedex.Scripts.Serialization.Converters {
	public class ObjectConverter : fsReflectedConverter {
		public override bool CanProcess(Type type) {
			return false;
		}

		public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType) {
			ISerializableObject serializableObject = instance as ISerializableObject;
			if (serializableObject != null && serializableObject.IsEmpty) {
				serialized = null;
				return fsResult.Success;
			}
			return base.TrySerialize(instance, out serialized, storageType);
		}
	}
}
