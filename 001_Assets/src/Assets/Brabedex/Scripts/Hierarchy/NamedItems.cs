/*
 * Extends UniqueNames with helpers that treat every stored value as an ItemBase. CopyItems returns
 * a new name-to-item dictionary. RemoveAndDestoryAll destroys each item and then clears the
 * collection.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Names;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Hierarchy
{
    public class NamedItems:UniqueNames
    {
        public Dictionary<string, ItemBase> CopyItems()
        {
            Dictionary<string, ItemBase> dictionary = new Dictionary<string, ItemBase>();
            foreach (var pair in Items)
            {
                dictionary.Add(pair.Key, (ItemBase) pair.Value);
            }
            return dictionary;
        }

        public void RemoveAndDestoryAll()
        {
            foreach (var pair in Items)
            {
                ((ItemBase)pair.Value).Destroy();
            }
            Clear();
        }
    }
}
