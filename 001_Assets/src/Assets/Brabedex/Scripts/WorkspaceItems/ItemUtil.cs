/*
 * Holds helpers that compare, walk and restructure workspace items. They check whether selections
 * share a parent or an artboard, find the topmost selected ancestor, compare or copy registered
 * properties, and match items across artboards. They also compute a row index in the expanded
 * hierarchy tree and reparent items. The property helpers iterate over the first item's Properties
 * and read values from both items through the same accessors.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Telriren.UnityUtils.Extensions;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public static class ItemUtil
    {
        /// <summary>
        /// Check whether the specified selectables are all children of the same parent
        /// </summary>
        public static bool IsSameParent(List<ISelectable> selectables)
        {
            // An empty selection never counts as sharing a parent; a single item always does.
            if (selectables.IsEmpty())
            {
                return false;
            }

            // Parents are compared by reference against the first selectable's parent.
            var parent = selectables.First().Item.Parent;

            return selectables.TrueForAll(s => s.Item.Parent == parent);
        }

        /// <summary>
        /// Check whether the specified selectables are all children of the same artboard
        /// </summary>
        public static bool IsSameArtboard(this List<ISelectable> selectables)
        {
            if (selectables.IsEmpty())
            {
                return false;
            }

            var parent = selectables.First().Item.ParentArtboard;

            return selectables.TrueForAll(s => s.Item.ParentArtboard == parent);
        }

        public static ItemBase GetTopSelected(this ItemBase item)
        {
            var previous = item;
            var next = item;
            // Walks up to the ancestor whose ItemType is None and keeps the highest selected Item
            // on the way. Example: in A > B > C, with only A selected, calling it on C returns A;
            // with none selected, it returns C itself.
            while (next.ItemType != ItemType.None)
            {
                next = next.Parent;
                if (next is Item && next.Selectable.IsSelected)
                {
                    previous = next;
                }
            }

            return previous;
        }

        private static readonly string[] DimensionProperties =
        {
            nameof(ItemProperty.Width), nameof(ItemProperty.Height),
            nameof(ItemProperty.X), nameof(ItemProperty.Y), nameof(ItemProperty.Rotation) 
        };

        /// <summary>
        /// Matches by name only, against the Width, Height, X, Y and Rotation names.
        /// </summary>
        public static bool IsDimensionProperty(this ItemPropertyData data)
        {
            return DimensionProperties.Contains(data.Name);
        }

        public static bool IsPropertiesIdentical(this ItemBase a, ItemBase b)
        {
            // Uses only a's property set, and returns true when that set is empty.
            return a.Properties.Values.All(p => p.IsEqual(a, b));
        }

        public static ItemPropertyData FirstPropertyDifference(ItemBase a, ItemBase b)
        {
            // Returns null when every property of a matches b.
            return a.Properties.Values.FirstOrDefault(p => !p.IsEqual(a, b));
        }

        public static bool IsCorrespondingItems(this ItemBase a, ItemBase b)
        {
            var isCorresponding = false;
            if (b != null)
            {
                if (a.ItemType == b.ItemType)
                {
                    // Items of the same type correspond, except symbols, which must also share a
                    // SymbolName; ItemType.Symbol is assumed to mean a SymbolItem for the casts.
                    isCorresponding = a.ItemType != ItemType.Symbol
                                      || ((SymbolItem)a).SymbolName == ((SymbolItem)b).SymbolName;
                }
                else
                {
                    isCorresponding = false;
                }
            }

            return isCorresponding;
        }

        public static void CopyProperties(ItemBase from, ItemBase to)
        {
            foreach (var property in from.Properties.Values)
            {
                to.SetPropertyValue(property.Name, from.GetPropertyValue(property.Name));
            }
        }

        public static ItemBase GetPreviousSibling(this ItemBase item)
        {
            // The first child has no previous sibling; any other index reads the parent's child
            // just before it.
            if (item.Index == 0)
            {
                return null;
            }

            return item.Parent.GetChild(item.Index - 1);
        }

        public static bool IsParentDifferent(ItemBase item, ItemBase target)
        {
            // False for a None-type item or a null target. Otherwise it checks whether the item in
            // the target's artboard that corresponds to item's parent differs from the target's
            // actual parent.
            return item.ItemType != ItemType.None && target != null && target.ParentArtboard.GetCorrespondingItem(item.Parent) != target.Parent;
        }

        public static string GetPropertyLabel(string name)
        {
            if (name == null)
            {
                return string.Empty;
            }

            // Falls back to the raw property name when no label is defined for it.
            return Messages.Properties.Names.TryGetValue(name) ?? name;
        }

        public static int GetItemTreeIndex(this ItemBase item)
        {
            // Starts at -1 so that the root itself is not counted as a row.
            var index = -1;
            var found = GetItemTreeIndex(item, item.Root, ref index);

            // Example: for a root with rows A and B, A gives 0 and B gives 1. The root itself, or
            // an item under a collapsed node, gives -1.
            return found ? index : -1;
        }

        /// <summary>
        /// Return expanded flatten tree node index
        /// </summary>
        private static bool GetItemTreeIndex(ItemBase target, ItemBase current, ref int index)
        {
            if (current == null || target == null)
            {
                return false;
            }

            if (current == target)
            {
                return true;
            }

            var found = false;
            // Each visited node that is not the target counts one row, and children are searched
            // only under expanded nodes, matching the visible order of the tree.
            index++;
            if (current.Node.TreeNode.IsExpanded)
            {
                foreach (var child in current.EnumerateChildren())
                {
                    found = GetItemTreeIndex(target, child, ref index);
                    if (found)
                    {
                        break;
                    }
                }
            }

            return found;
        }

        public static void ChangeParentKeepingPosititon(Workspace workspace, ItemBase child, ItemBase newParent)
        {
            // The child is first moved under the temporary container with its world pose kept, and
            // only then detached from the old parent and added to the new one.
            child.transform.SetParent(workspace.RootLayer.TempObjectsContainer, true);
            child.Parent.RemoveChild(child, false);
            newParent.AddChild(child, true);
        }

        public static void RefreshSymbolItem(this SymbolItem symbolItem)
        {
            if (symbolItem != null)
            {
                // A null item is ignored. Otherwise the inner artboard's dispatcher and tweener
                // are reset before the item is marked fresh and dirty, and its scale is restored
                // to one.
                symbolItem.InternalArtboard.ResetAutoDispatcher();
                symbolItem.InternalArtboard.ClearTweener();
                symbolItem.SetFresh();
                symbolItem.SetArtboardDirty();
                symbolItem.Scale = Vector3.one;
            }
        }
    }
}
