/*
 * Receives item lifecycle callbacks: after adding, before and after removing (with a flag about
 * changing the parent transform), and on destruction. It also builds a DeserializationConfig from
 * a string-keyed item map and reacts to loaded symbols.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;
using System.Collections.Generic;

namespace Brabedex.Scripts.Containers
{
    public interface IItemsProcessor
    {
        void OnAddItem(ItemBase item);
        void BeforeRemoveItem(ItemBase item, bool changeParentTransform);
        void OnRemoveItem(ItemBase item, bool changeParentTransform);
        void DestroyItem(ItemBase item);
        DeserializationConfig CreateSerializationConfig(Dictionary<string, ItemBase> items);
        void OnSymbolLoaded(Symbol symbol);
    }
}
