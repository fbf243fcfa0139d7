/*
 * Static per-type pools of preview items for the Rectangle, Text and Symbol types. Returned items
 * are parented under an inactive container so they stay hidden, and Clear destroys that
 * container's children and empties every pool.
 */
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Mokus2D.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Preview.Serialization
{
    public static class PreviewItemPool
    {
        private static readonly Dictionary<ItemType, Pool<ItemBase>> _pools;
        private static readonly GameObject PreviewItemsContainer;

        static PreviewItemPool()
        {
            _pools = new Dictionary<ItemType, Pool<ItemBase>>();
            PreviewItemsContainer = new GameObject("~PreviewItemsPool~");
            PreviewItemsContainer.SetActive(false);
            _pools.Add(ItemType.Rectangle, new Pool<ItemBase>());
            _pools.Add(ItemType.Text, new Pool<ItemBase>());
            _pools.Add(ItemType.Symbol, new Pool<ItemBase>());
        }

        public static ItemBase GetItem(ItemType type)
        {
            // Any other item type throws from the dictionary indexer; an empty pool returns null
            // instead of creating an item.
            Pool<ItemBase> pool = _pools[type];
            return pool.IsEmpty ? null : pool.New();
        }

        public static void ReturnToPool(ItemBase item)
        {
            Pool<ItemBase> pool = _pools[item.ItemType];
            // Passing false keeps the item's local position, rotation and scale rather than its
            // world placement.
            item.transform.SetParent(PreviewItemsContainer.transform, false);
            pool.Free(item);
        }

        public static void Clear()
        {
            // Unity's overloaded comparison also treats a destroyed container as null.
            if (PreviewItemsContainer != null)
            {
                PreviewItemsContainer.DestroyAllChildren();
            }

            foreach (Pool<ItemBase> pool in _pools.Values)
            {
                pool.Clear();
            }
        }
    }
}
