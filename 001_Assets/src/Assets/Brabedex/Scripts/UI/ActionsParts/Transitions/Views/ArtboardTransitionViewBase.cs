/*
 * Shared base for transition views attached to an artboard. These views draw one child line from
 * each source item to the transition. Lines come from a pool parented under the "ChildrenLines"
 * child. They are rebuilt only when a dirty flag is set: on creation, on immediate position
 * updates, and when actions are refreshed. Each rebuild groups the valid actions by source item,
 * gives each group a line, and points every action's view at its line. Position updates rescale
 * the icons and force every pooled line to reposition.
 */
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.UI;
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public abstract class ArtboardTransitionViewBase : TransitionViewBase
    {
        /// <summary>
        /// Starts set, so the first refresh builds the lines even if nothing has marked them dirty.
        /// </summary>
        private readonly Flag _isLinesDirty = new Flag(true);

        private ArtboardTransitionBase ArtboardTransition => (ArtboardTransitionBase) Transition;
        public RectTransform ChildrenLines { get; private set; }
        private OneTimePool<ItemToTransitionLine> _itemLines;
        
        /// <summary>
        /// Null when there is no transition or its source is missing.
        /// </summary>
        public override Symbol Symbol => ArtboardTransition?.Source?.ParentSymbol;
        
        protected override void Awake()
        {
            base.Awake();
            ChildrenLines = (RectTransform)transform.Find("ChildrenLines");
            _itemLines = new OneTimePool<ItemToTransitionLine>(ItemToTransitionLine.Instance, ChildrenLines);
        }

        /// <summary>
        /// Finds the pooled line drawn for a given item; null when that item has no line.
        /// </summary>
        public ItemToTransitionLine GetLine(ItemBase item) => _itemLines.FirstOrDefault(l => l.Item == item);

        protected override void TryRefresh()
        {
            base.TryRefresh();
            RefreshChildrenLines();
        }
        
        /// <summary>
        /// Lines are marked dirty before the base update so the next refresh rebuilds them for the
        /// new layout.
        /// </summary>
        public override void UpdatePositionImmediate()
        {
            SetLinesDirty();
            base.UpdatePositionImmediate();
        }

        /// <summary>
        /// Subclasses set their own position first and call this afterward, because the item lines
        /// are updated from the view's current placement.
        /// </summary>
        protected override void DoUpdatePosition()
        {
            Icons.RefreshScale();
            foreach (var itemLine in _itemLines)
            {
                itemLine.ForceUpdatePosition();
            }
        }

        public override void RefreshActions()
        {
            base.RefreshActions();
            SetLinesDirty();
        }
        
        private void SetLinesDirty() => _isLinesDirty.SetOn();

        private void RefreshChildrenLines()
        {
            // The flag's Use call gates the rebuild, so lines are regenerated only after something
            // marked them dirty.
            if (_isLinesDirty.Use())
            {
                // One line per source item; e.g. three valid actions from two items produce two
                // lines, and each action's view is set to the line of its own item.
                foreach (var grouping in Transition.GetValidActions().GroupBy(i => i.Source))
                {
                    var itemLine = _itemLines.Get();
                    itemLine.Initialize(Workspace, grouping.Key, this);
                    foreach (var action in grouping)
                    {
                        action.SetView(itemLine);
                    }
                }
                // Pooled lines not handed out in this pass are hidden, which covers items that no
                // longer have valid actions.
                _itemLines.HideRedundantItems();        
            }
        }
    }
}
