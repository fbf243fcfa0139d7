/*
 * Orders workspace items by their place in the item tree and uses that order to find the topmost
 * selected item, to reduce a selection to its outermost items, and to merge the bounds of items
 * with their children. CompareItemsOrder is the comparison shared by the top-item search and the
 * root-item sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Data;
using Mokus2D.Util.MathUtils;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Utils
{
    public static class GroupingUtil
    {
        public static int CompareItemsOrder(ItemBase a, ItemBase b)
        {
            if (a.Parent == b.Parent)
            {
                // Siblings compare by index, so a higher index ranks higher.
                return Comparisons.IntComparizon(a.Index, b.Index);
            }

            // An ancestor compares greater than any of its descendants, so MaxBy prefers the
            // container over items inside it.
            if (a.Node.IsParentOf(b.Node))
            {
                return 1;
            }

            if (b.Node.IsParentOf(a.Node))
            {
                return -1;
            }

            // Otherwise the two index lists are compared position by position, and the first
            // differing index decides.
            List<int> aLocalIndices = a.GetIndices();
            List<int> bLocalIndices = b.GetIndices();
            for (int i = 0; i < aLocalIndices.Count.Min(bLocalIndices.Count); i++)
            {
                int indicesEquals = Comparisons.IntComparizon(aLocalIndices[i], bLocalIndices[i]);
                if (indicesEquals != 0)
                {
                    return indicesEquals;
                }
            }

            // If every compared position matches, no order is found and the comparison throws.
            throw new Exception("Invalid comparison state");
        }

        public static ItemBase GetTopSelectedItem(Workspace workspace)
        {
            // An empty selection returns null before MaxBy is reached.
            if (workspace.Selection.IsEmpty) return null;

            return GetTopSelectedItem(workspace.Selection.SelectedItems.Select(s => s.Item));
        }
        
        public static ItemBase GetTopSelectedItem(this IEnumerable<ItemBase> selectedItems)
        {
            return selectedItems.MaxBy(i => i, new ComparisonComparer<ItemBase>(CompareItemsOrder)).Value.Element;
        }
        
        public static List<ItemBase> GetRootItems(this Workspace workspace)
        {
            return GetRootItems(workspace.Selection.SelectedItems);
        }

        public static List<ItemBase> GetRootItems(this List<ISelectable> items)
        {
            // Visiting shallow items first puts a container into rootItems before any item nested
            // in it is checked, so nested items are skipped.
            IOrderedEnumerable<ISelectable> selectableItems = items.OrderBy(s => s.Item.NestingDepth);
            List<ItemBase> rootItems = new List<ItemBase>();
            foreach (ISelectable selectable in selectableItems)
            {
                if (!rootItems.Contains(i => selectable.Item.IsNestedIn(i)))
                {
                    rootItems.Add(selectable.Item);
                }
            }

            // The roots are then put back into tree order.
            rootItems.Sort(CompareItemsOrder);
            return rootItems;
        }
        
        public static Rect CalculateBounds(this List<ItemBase> rootItems)
        {
            BoundsRect bounds = new BoundsRect();
            foreach (ItemBase item in rootItems)
            {
                // Each item's artboard-space bounds, children included, contribute two opposite
                // corners, so the result covers every root item.
                Rect itemBounds = item.GetArtboardBoundsWithChildren();
                bounds.Add(itemBounds.LeftBottom());
                bounds.Add(itemBounds.RightTop());
            }

            return bounds.ToRect();
        }
    }
}
