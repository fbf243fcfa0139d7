/*
 * Pairs a source item with its serialized snapshot, taken at construction, so that the pasted copy
 * can be traced back to its source.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public class DuplicateItemData : PasteItemData
    {
        public readonly ItemBase Source;

        public DuplicateItemData(ItemBase source, InsertPosition insertPosition, DeserializationConfig config) : base(source.Serialize(), insertPosition, config)
        {
            Source = source;
        }
    }
}
