/*
 * Converts every uint, not only colors, to and from a "#"-prefixed hexadecimal string.
 */
using System;
using System.Globalization;
using FullSerializer;

namespace Brabedex.Scripts.Serialization.Converters {
	public class HexColorConverter : fsConverter {
		public override bool CanProcess(Type type) {
			return type == typeof(uint);
		}

		public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType) {
			// Writes eight lowercase digits with zero padding, so 255 becomes "#000000ff".
			serialized = new fsData($"#{instance:x08}");
			return fsResult.Success;
		}

		public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType) {
			string s = data.AsString;
			if (s == null || !s.StartsWith("#")) {
				return fsResult.Fail("Color has to start with \"#\"");
			}
			// Parsing also accepts fewer or uppercase digits, so "#FF" gives 255; a non-hex
			// character or a value wider than 32 bits fails.
			if (!uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint parsedHex)) {
				return fsResult.Fail("Color has to be a hexadecimal number after \"#\"");
			}
			instance = parsedHex;
			return fsResult.Success;
		}
	}
}
