/*
 * Base for serialized item actions: stores the action's id and leaves each subclass to rebuild its
 * action from a symbol, the owning item and an optional deserialization config.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using FullSerializer;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
	public abstract class ItemActionBaseData
	{
		public ActionIdData Id;
		

		public abstract ItemActionBase Deserialize(Symbol symbol, ItemBase item, DeserializationConfig config);

		protected ItemActionBaseData(ItemActionBase action)
		{
			Id = action.ActionId.Serialize();
		}

		protected ItemActionBaseData() { }
	}
}
