/*
 * Serialized form of an external action under the JSON type name "ExternalAction". It keeps only
 * the action's name on top of the base data, and Deserialize builds an ExternalAction on the given
 * item using the restored id and that name.
 */
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Actions
{
    [JsonTypeName("ExternalAction")]
    public class ExternalActionData : ItemActionBaseData
    {
        public string Name;

        public ExternalActionData() { }

        public ExternalActionData(ExternalAction action) : base(action)
        {
            Name = action.Name;
        }

        public override ItemActionBase Deserialize(Symbol symbol, ItemBase item, DeserializationConfig config)
        {
            return new ExternalAction(item, Id.Deserialize(item), Name);
        }
    }
}
