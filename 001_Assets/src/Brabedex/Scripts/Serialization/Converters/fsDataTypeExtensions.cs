/*
 * Maps a FullSerializer data kind to the CLR type a plain JSON value of that kind is read as;
 * PropertiesDictionaryConverter uses it for non-object values.
 */
using System;
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;

namespace Brabedex.Scripts.Serialization.Converters {
	public static class fsDataTypeExtensions {
		private static readonly Dictionary<fsDataType, Type> TypeMap;

		static fsDataTypeExtensions() {
			TypeMap = new Dictionary<fsDataType, Type>();
			TypeMap.Add(fsDataType.Boolean, typeof(bool));
			TypeMap.Add(fsDataType.Double, typeof(double));
			TypeMap.Add(fsDataType.Int64, typeof(long));
			TypeMap.Add(fsDataType.String, typeof(string));
			TypeMap.Add(fsDataType.Null, typeof(object));
		}

		public static Type GetValueType(this fsDataType dataType) {
			Type convertedType = TypeMap.TryGetValue(dataType);
			// Array and Object have no entry in the map, so asking for them ends here with an
			// exception.
			if (convertedType == null) {
				throw new Exception(string.Format("No corresponding type for {0}", dataType));
			}
			return convertedType;
		}
	}
}
