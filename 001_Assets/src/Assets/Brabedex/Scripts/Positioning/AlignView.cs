/*
 * Aligns selected items along one axis within their artboard. AlignHorizontal or AlignVertical
 * stores a fraction for one axis, clears the other and calls the inherited Reposition.
 * RepositionGroup then moves each item so that the same fractional point of its own bounds lands
 * on that point of the group's bounds.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Vector2 = UnityEngine.Vector2;

namespace Assets.Brabedex.Scripts.Positioning
{
    public class AlignView : RepositionObjectsView
    {
        /// <summary>
        /// Fractions of the group's width and height to align on; after either public method runs,
        /// at most one of them is non-null.
        /// </summary>
        private float? _alignX;
        private float? _alignY;
        private List<UnityEngine.CanvasGroup> _alignButtons;

        protected override string ButtonNamePrefix
        {
            get { return "Align"; }
        }

        public void AlignHorizontal(float value)
        {
            _alignX = value;
            _alignY = null;

            Reposition();
        }

        public void AlignVertical(float value)
        {
            _alignX = null;
            _alignY = value;

            Reposition();
        }

        /// <summary>
        /// The buttons are enabled whenever anything is selected; the grouping by artboard is not
        /// checked here.
        /// </summary>
        protected override bool IsButtonsEnabled(List<IGrouping<Artboard, ISelectable>> list,
            List<ISelectable> items)
        {
            return !items.IsEmpty();
        }

        protected override void RepositionGroup(List<ItemBase> items, List<ItemPositionHolder> result)
        {
            DoRepositionGroup(items, result);
        }

        protected bool DoRepositionGroup(List<ItemBase> items, List<ItemPositionHolder> result)
        {
            // Items are handled from the shallowest nesting depth to the deepest.
            items = items.OrderBy(i => i.NestingDepth).ToList();
            BoundsRect _group = GetItemsBoundsInArtboard(items);

            float? alignX = null;
            float? alignY = null;
            
            if (_alignX != null)
            {
                // Target coordinate: with group Left 0, width 100 and fraction 0.5, this gives 50;
                // fraction 0 is the left edge and 1 is the right.
                alignX = _group.Left + _group.ToRect().width * _alignX.Value;
            }
            if (_alignY != null)
            {
                alignY = _group.Bottom + _group.ToRect().height * _alignY.Value;
            }
            
            bool anyChanged = false;
            foreach (ItemBase item in items)
            {
                Item i = item as Item;
                if (i == null)
                {
                    continue;
                }
                
                // The bounds object is reused to measure each item alone, in its artboard's space;
                // the targets are already computed, so clearing it loses nothing.
                _group.Clear();
                _group.AddTransformedCorners(i.RectTransform, i.ParentArtboard.RectTransform);
                
                float offsetX = 0f;
                if (_alignX != null)
                {
                    // Moves the item's matching point onto the target: an item with Left 10 and
                    // width 20 has its point at 20, so the offset is 30 and its centre lands on
                    // 50.
                    offsetX = alignX.Value - (_group.Left + _group.ToRect().width*_alignX.Value);
                }
               
                float offsetY = 0f;
                if (_alignY != null)
                {
                    offsetY = alignY.Value - (_group.Bottom + _group.ToRect().height*_alignY.Value);
                }
                
                // The holder is created before the position changes and SaveNewValues is called
                // after it; only items that actually moved go into result.
                var positionHolder = new ItemPositionHolder(i);
                i.PositionInArtboard = i.PositionInArtboard
                    .Add(offsetX, offsetY);
                
                if (!offsetX.FuzzyEqualsZero() || !offsetY.FuzzyEqualsZero())
                {
                    anyChanged = true;
                    positionHolder.SaveNewValues();
                    result.Add(positionHolder);
                }
            }
            
            return anyChanged;
        }
    }
}
