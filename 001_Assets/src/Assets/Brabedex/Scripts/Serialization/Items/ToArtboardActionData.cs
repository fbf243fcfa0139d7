/*
 * Serialized action that moves to another artboard, with the target stored by name. Deserialize
 * looks for the target first among the artboards loaded in the current pass, then in the symbol.
 * It returns null if the target is missing or the stored id is not valid for the item, so a null
 * result means the action is dropped.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using FullSerializer;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
	[Serializable, JsonTypeName("ToArtboardAction")]
	public class ToArtboardActionData : ItemActionBaseData
	{

		public ToArtboardActionData(ToArtboardItemAction action) : base(action)
		{
			TargetName = action.Target.ItemName;
		}

		public ToArtboardActionData()
		{
			
		}

		public override ItemActionBase Deserialize(Symbol symbol, ItemBase item, DeserializationConfig config)
		{
			Artboard artboard = GetTargetArtboard(symbol, config);
			if (artboard == null) {
				return null;
			}
			// The id is checked against the owning item before it is rebuilt for that item.
			if(!Id.IsValid(item)){
				return null;
			}
			return new ToArtboardItemAction(Id.Deserialize(item), item, artboard);
		}

		private Artboard GetTargetArtboard(Symbol symbol, DeserializationConfig config)
		{
			Artboard artboard = config != null ? config.DeserializedArtboards.TryGetValue(TargetName) : null;
			if (artboard == null) {
				artboard = symbol.GetArtboard(TargetName);
			}
			return artboard;
		}

		public string TargetName;
	}
}
