using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
    /// <summary>
    /// An item's valid actions. Restore adds back those whose targets still resolve and then lets
    /// the item know its actions are restored.
    /// </summary>
    [System.Serializable]
    [JsonTypeName("Actions")]
    public class ActionsData
    {
        public List<ItemActionBaseData> Actions = new List<ItemActionBaseData>();

        public ActionsData()
        {
        }

        public ActionsData(ItemBase item)
        {
            Actions = item.Actions.GetValidActions().Select(a => a.Serialize()).ToList();
        }

        public void Restore(Symbol symbol, ItemBase item, DeserializationConfig config)
        {
            foreach (var data in Actions)
            {
                data.Deserialize(symbol, item, config)?.Add();
            }
            item.OnActionsRestored();
        }
    }
}
