/*
 * Holds a text element's saved state, which the base constructor captures from a live item and
 * config, and creates a new text item in the symbol's workspace through CreateItem.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
	[System.Serializable]
    [JsonTypeName("TextItem")]
    public class TextItemData : ItemBaseData
    {
        /// <summary>
        /// Creates a blank text item only; no saved state is applied here.
        /// </summary>
        protected override ItemBase CreateItem(Symbol symbol)
        {
            return TextItem.Instantiate(symbol.Workspace);
        }

        public TextItemData(ItemBase item, ISerializationConfig config) : base(item, config)
        {
        }

        public TextItemData()
        {
        }

        /// <summary>
        /// Always Text, whatever the saved data holds.
        /// </summary>
        public override ItemType ItemType
        {
            get { return ItemType.Text; }
        }
    }
}
