/*
 * Spaces selected items evenly along one axis. Distribute stores the direction and calls the
 * inherited Reposition. RepositionGroup measures the combined world bounds, drops artboards and
 * passes the rest to DistributeByAxis, which computes each item's target minimum edge and then
 * moves the items one at a time in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using RectExtensions = Assets.Telriren.UnityUtils.UnityExtensions.RectExtensions;

namespace Assets.Brabedex.Scripts.Positioning
{
    public class DistributeView : RepositionObjectsView
    {
        /// <summary>
        /// At least three items are needed; the buttons also require the selection to fall into
        /// exactly one artboard group.
        /// </summary>
        private const int MinItems = 3;

        private DistributeDirection _direction;

        protected override string ButtonNamePrefix
        {
            get { return "Distribute"; }
        }


        public void Distribute(DistributeDirection direction)
        {
            _direction = direction;
            Reposition();
        }

        protected override bool IsButtonsEnabled(List<IGrouping<Artboard, ISelectable>> groups,
            List<ISelectable> items)
        {
            return groups.Count == 1 && items.Count >= MinItems;
        }

        protected override void RepositionGroup(List<ItemBase> items, List<ItemPositionHolder> result)
        {
            if (items.Count < MinItems)
            {
                return;
            }

            // Bounds are measured before artboards are removed, so an artboard in the list still
            // counts toward the span.
            BoundsRect worldBounds = GetWorldBounds(items);
            items.Remove(i => i is Artboard);

            if (_direction == DistributeDirection.Horizontal)
            {
                DistributeByAxis(items, worldBounds, Axis.X, result);
            }
            else
            {
                DistributeByAxis(items, worldBounds, Axis.Y, result);
            }
        }

        private BoundsRect GetWorldBounds(List<ItemBase> items)
        {
            var bounds = new BoundsRect();
            foreach (ItemBase item in items)
            {
                bounds.Add(item.WorldBounds);
            }
            return bounds;
        }

        private void DistributeByAxis(List<ItemBase> items, BoundsRect bounds, Axis axis,
            List<ItemPositionHolder> result)
        {
            // Sorting by centre decides the order in which items are laid out from the low end of
            // the span.
            items = items.OrderBy(i => i.WorldBounds.center.Get(axis)).ToList();

            float totalItemsSize = items.Sum(i => i.WorldBounds.GetSize(axis));
            float offset = bounds.Min.Get(axis);
            // Equal gap between neighbours: a span of 100 with sizes 10, 20 and 10 gives (100 -
            // 40) / 2 = 30, so the targets sit 0, 40 and 90 past the span's start.
            float distributeOffset = (bounds.ToRect().GetSize(axis) - totalItemsSize) / (items.Count - 1);
            Dictionary<Item, float> newOffsets = new Dictionary<Item, float>();
            foreach (Item item in items)
            {
                newOffsets[item] = offset;
                offset += item.WorldBounds.GetSize(axis) + distributeOffset;
            }
            // Sorting is done to order setting of new item positions. We should start moving objects that
            // fall to empty space first. 
            items.Sort(GroupingUtil.CompareItemsOrder);
            items.Reverse();
            
            // Setting new worldPosition values in one time in result lead to special cases
            // and usually all items move on one common offset, that make distributing incorrect
            foreach (Item item in items) 
            {
                var positionHolder = new ItemPositionHolder(item);

                // The current minimum is read just before each move rather than from a snapshot;
                // despite its name, this value lies along whichever axis is being distributed.
                float offsetX = newOffsets[item] - item.WorldBounds.min.Get(axis);
              
                if (!offsetX.FuzzyEqualsZero())
                {
                    item.WorldPosition = item.WorldPosition.Add(offsetX, axis);
                    positionHolder.SaveNewValues();
                    result.Add(positionHolder);
                }
            }
        }
    }
}
