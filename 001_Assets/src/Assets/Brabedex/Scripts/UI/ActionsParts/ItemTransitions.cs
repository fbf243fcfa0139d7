/*
 * Holds the per-item animation record for a transition: the item's name, its property transitions
 * keyed by string, and how the item is animated.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using JetBrains.Annotations;
using Brabedex.Scripts.Containers;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public class ItemTransitions
    {
        public readonly ItemBase Source;
        public readonly string ItemName;
        public Dictionary<string, PropertyTransition> Transitions { get; private set; }
        public AnimationType AnimationType { get; private set; }

        /// <summary>
        /// The name is copied once here, so a later rename of the item does not change ItemName.
        /// </summary>
        public ItemTransitions(ItemBase source)
        {
            Source = source;
            ItemName = source.ItemName;
        }

        /// <summary>
        /// Used for an item with no object on the other side: Source stays null and the type is
        /// fixed to NoCorrespondingObject.
        /// </summary>
        public ItemTransitions(string itemName)
        {
            ItemName = itemName;
            AnimationType = AnimationType.NoCorrespondingObject;
        }
    }
}
