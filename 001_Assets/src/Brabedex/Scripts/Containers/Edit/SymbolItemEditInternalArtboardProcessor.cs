/*
 * Single shared preview processor that maps symbol items to an internal container. The private
 * constructor and static Instance mean only this one instance exists. Adding a container needs no
 * extra step.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;
using System.Collections.Generic;

namespace Brabedex.Scripts.Containers.Edit
{
    public class SymbolItemEditInternalArtboardProcessor : PreviewProcessorBase
    {
        public static readonly SymbolItemEditInternalArtboardProcessor Instance = new SymbolItemEditInternalArtboardProcessor();

        private SymbolItemEditInternalArtboardProcessor() : base(null)
        {
            AddMapping<SymbolItem, SymbolItemInternalContainer>();
        }

        protected override void OnContainerAdded(ItemBase item, IItemContainer container)
        {
            
        }

        public override Brabedex.Scripts.Serialization.DeserializationConfig CreateSerializationConfig(Dictionary<string, ItemBase> items)
        {
            // No deserialization config is produced, so callers receive null.
            return null;
        }
    }
}
