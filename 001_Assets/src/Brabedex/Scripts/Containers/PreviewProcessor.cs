/*
 * Shared preview-mode processor using the rectangle preview container by default, with text and
 * symbol items mapped to their own preview containers.
 */
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Preview.Serialization;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;

namespace Brabedex.Scripts.Containers
{
    public class PreviewProcessor : ContainerCreatorBase
    {
        public static readonly PreviewProcessor Instance = new PreviewProcessor();

        private PreviewProcessor() : base(typeof (RectanglePreviewContainer))
        {
            AddMapping<TextItem, TextItemPreviewContainer>();
            AddMapping<SymbolItem, SymbolItemPreviewContainer>();
        }

        public override void DestroyItem(ItemBase item)
        {
            // Items are not destroyed: the preview container is reset and the item returned to
            // PreviewItemPool for reuse.
            item.GetComponent<ItemPreviewContainer>().ResetItem();
            PreviewItemPool.ReturnToPool(item);
        }

        protected override void OnContainerAdded(ItemBase item, IItemContainer container)
        {
        }

        public override DeserializationConfig CreateSerializationConfig(Dictionary<string, ItemBase> items)
        {
            // Supplies the preview deserialization config over the given name-to-item map.
            return new PreviewDeserializationConfig(items);
        }
    }
}
