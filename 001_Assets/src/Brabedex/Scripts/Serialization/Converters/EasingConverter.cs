/*
 * Stores EasingData as just its preset name when it has a preset, and as a full reflected object
 * otherwise; reading a JSON string maps the name back through Easings.GetEasing, while objects
 * fall back to reflection.
 */
using System;
using Assets.Brabedex.Scripts.Easing;
using FullSerializer;
using FullSerializer.Internal;

namespace Brabedex.Scripts.Serialization.Converters {
	public class EasingConverter : fsReflectedConverter {
		public override bool CanProcess(Type type) {
			return type == typeof(EasingData);
		}

		public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType) {
			EasingData easingData = (EasingData) instance;
			if (easingData.Preset.HasValue) {
				serialized = new fsData(easingData.Preset.ToString());
				return fsResult.Success;
			}
			return base.TrySerialize(instance, out serialized, storageType);
		}

		public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType) {
			if (data.IsString) {
				// Enum.Parse throws on an unknown name rather than returning a failed result.
				EasingPreset easingPreset = (EasingPreset) Enum.Parse(typeof(EasingPreset), data.AsString);
				instance = Easings.GetEasing(easingPreset);
				return fsResult.Success;
			}
			return base.TryDeserialize(data, ref instance, storageType);
		}
	}
}
