/*
 * Carries what a hierarchy drag moves and shows one item's name on the drag visual.
 * HierarchyDragData pairs the item under the pointer with the full list being dragged, and
 * HierarchyDragItem writes the assigned item's ItemName into a child Text.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Hierarchy
{
    public class HierarchyDragData
    {
        public readonly ItemBase DraggingItem;
        public readonly List<ItemBase> Items;

        public HierarchyDragData(ItemBase draggingItem, List<ItemBase> items)
        {
            DraggingItem = draggingItem;
            Items = items;
        }

        /// <summary>
        /// True when every dragged item is an Artboard; TrueForAll also returns true for an empty
        /// list.
        /// </summary>
        public bool IsArtboardsOnly => Items.TrueForAll(i => i is Artboard);
    }
    public class HierarchyDragItem : BehaviourBase, IDataComponent<ItemBase>
    {
        private ItemBase _data;
        private Text _text;

        public ItemBase Data
        {
            get => _data;
            set
            {
                if (_data != value)
                {
                    _data = value;
                    _text.text = _data.ItemName;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Passing true also finds a Text on an inactive child.
            _text = GetComponentInChildren<Text>(true);
        }
    }
}
