/*
 * Saved form of an item as a tree of child data: it can be checked against a workspace, pasted
 * under a parent at an optional index, and then have its properties and item-dependent links
 * restored as separate steps.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.WorkspaceParts;

namespace Assets.Brabedex.Scripts.Serialization
{
    public interface ISerializedItemData
    {
        List<ISerializedItemData> Children { get; }
        bool IsValid(WorkspaceBase workspace);
        ISerializable Paste(Symbol symbol, ItemBase parentItem, int? index, DeserializationConfig config);
        void RestoreProperties(ItemBase target, DeserializationConfig config);
        void RestoreItemsDependent(Symbol symbol, ItemBase item, DeserializationConfig config);
    }
}
