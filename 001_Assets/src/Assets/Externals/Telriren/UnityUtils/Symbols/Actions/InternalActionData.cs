/*
 * Serialized form of an internal action that stores its target item's name and its artboard's name
 * instead of references. Deserialize finds the target by name on the owning item's parent
 * artboard, requires it to be a SymbolItem, then looks up the named artboard in that item's
 * symbol.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Actions
{

    [JsonTypeName("InternalAction")]
    public class InternalActionData : ItemActionBaseData
    {
        public string Target;
        public string Artboard;

        public InternalActionData(InternalAction transition) : base(transition)
        {
            Target = transition.Target.ItemName;
            Artboard = transition.Artboard.ItemName;
        }

        /// <summary>
        /// The result is null when the target is missing, is not a SymbolItem, or its symbol has no
        /// artboard with that name, so callers must handle a null action.
        /// </summary>
        public override ItemActionBase Deserialize(Symbol symbol, ItemBase item, DeserializationConfig config)
        {
            var targetItem = item.ParentArtboard.GetByName(Target) as SymbolItem;
            InternalAction i = null;
            if (targetItem != null)
            {
                var targetSymbolData = targetItem.SymbolData.GetSymbol().GetArtboard(Artboard);
                if (targetSymbolData != null)
                    i = new InternalAction(item, Id.Deserialize(item), targetItem, targetSymbolData);
            }

            return i;
        }
    }
}
