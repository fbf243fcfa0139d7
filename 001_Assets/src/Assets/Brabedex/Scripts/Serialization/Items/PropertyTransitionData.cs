/*
 * Serialized form of one property's animation within an artboard transition: the property name,
 * the source item by name, the start and end times, and the easing.
 */
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using FullSerializer;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
	[JsonTypeName("PropertyTransition")]
	public class PropertyTransitionData
	{
		public PropertyTransitionData() { }

		public PropertyTransitionData(PropertyTransition transition)
		{
			PropertyName = transition.PropertyName;
			StartTime = transition.StartTime;
			EndTime = transition.EndTime;
			Easing = transition.EasingData;
			SourceItemName = transition.ItemName;
		}

		public PropertyTransition Deserialize(Artboard sourceArtboard)
		{
			// Rebuilds the transition from the stored fields; the source item stays a name and is
			// not resolved to an object here.
			return new PropertyTransition(PropertyName, SourceItemName)
			{
				StartTime = StartTime,
				EndTime = EndTime,
				EasingData = Easing
			};
		}

		public string PropertyName;
		public string SourceItemName;
		public float StartTime;
		public float EndTime;
		public EasingData Easing;
	}
}
