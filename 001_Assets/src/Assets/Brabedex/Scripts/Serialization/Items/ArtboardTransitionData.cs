/*
 * Serialized form of a transition from one artboard to another. The target is stored by name,
 * along with speed, default duration and the per-property transitions.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
	[JsonTypeName("ArtboardTransition")]
	public class ArtboardTransitionData
	{
		public ArtboardTransitionData(ArtboardTransition transition)
		{
			TargetName = transition.Target.ItemName;
			Speed = transition.Speed;
			DefaultDuration = transition.DefaultDuration;
			// Only the transitions the source reports as existing are stored.
			Properties.AddRange(transition.GetExistingTransitions().Values.Select(p => new PropertyTransitionData(p)));
		}

		public ArtboardTransition Deserialize(Artboard artboard, Symbol symbol, DeserializationConfig config)
		{
			// The target is first looked up among the artboards deserialized in this pass, then in
			// the symbol, so it can point at an artboard that is not yet attached. If neither has
			// it, null is returned and the stored property transitions are dropped.
			Artboard targetArtboard = (config != null ? config.DeserializedArtboards.TryGetValue(TargetName) : null) ?? symbol.GetArtboard(TargetName);
			ArtboardTransition transition = null;
			if (targetArtboard != null) {
				transition = new ArtboardTransition(artboard, targetArtboard)
				{
					Speed = Speed
				};
				foreach (PropertyTransitionData propertyData in Properties) {
					transition.AddPropertyTransition(propertyData.Deserialize(artboard));
				}
				transition.DefaultDuration = DefaultDuration;
			}
			return transition;
		}


		public string TargetName;
		public float Speed;
		public List<PropertyTransitionData> Properties = new List<PropertyTransitionData>(); 
		public float DefaultDuration;
	}
}
