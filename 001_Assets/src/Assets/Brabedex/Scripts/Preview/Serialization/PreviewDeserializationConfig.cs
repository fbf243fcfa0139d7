/*
 * Deserialization settings for previews: when the base config yields no item, one is taken from
 * PreviewItemPool by item type, and the result is still null if that pool is empty.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Preview.Serialization
{
    public class PreviewDeserializationConfig : DeserializationConfig
    {
        public PreviewDeserializationConfig(Dictionary<string, ItemBase> existingItems) : base(existingItems)
        {
        }

        public override ItemBase CreateItem(Symbol symbol, ItemBaseData data)
        {
            ItemBase item = base.CreateItem(symbol, data);
            if (item == null)
            {
                item = PreviewItemPool.GetItem(data.ItemType);
            }
            return item;
        }
    }
}
