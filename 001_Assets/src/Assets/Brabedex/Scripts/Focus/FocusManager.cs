/*
 * Picks the selectable item under the mouse every frame as the hover focus, turns pointer presses
 * into selections, and shows a lock cursor over locked items. Update calls RefreshFocus and then
 * advances the click counter. RefreshFocus asks GetNewFocusItem for a target, which checks
 * blockers first and then uses either the default choice or one relative to the current selection.
 * The default choice takes the first unlocked hit and climbs to an artboard's direct child unless
 * something selected is met on the way. One reused raycast list is filled and cleared inside each
 * method. A single click selects the focus, and a repeated click drills one level deeper.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.MouseCursors;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Focus
{
    public class FocusManager : BehaviourBase, IPointerDownHandler
    {
        /// <summary>
        /// Scratch buffer: each method fills it with a pointer raycast and clears it before
        /// returning, so hits never carry over between calls.
        /// </summary>
        private readonly List<RaycastResult> _raycastResults = new List<RaycastResult>();
        private ISelectable _currentFocus;
        private readonly ClickCounter _clickCounter = new ClickCounter(0.5f);
        private Workspace _workspace;

        public ISelectable CurrentFocus
        {
            get { return _currentFocus; }
            set
            {
                // RefreshFocus assigns the focus every frame, and this early return keeps Focus()
                // from being called again for an unchanged target.
                if (_currentFocus == value)
                {
                    return;
                }
                if (_currentFocus != null)
                {
                    // The old node is unflagged before the new one is flagged, so at most one node
                    // holds this manager's focus flag.
                    _currentFocus.Item.Node.IsFocused = false;
                }

                _currentFocus = value;

                if (_currentFocus != null)
                {
                    _currentFocus.Focus();
                    _currentFocus.Item.Node.IsFocused = true;
                }
            }
        }
        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponent<Workspace>();
        }

        public void ResetClickCount()
        {
            _clickCounter.Reset();
        }

        public List<ItemBase> GetItemsUnderPointer(Vector2 position)
        {
            UIUtil.RaycastMousePointer(_raycastResults);
            // Distinct is needed because several hit objects can map to one item; locked items and
            // hits without a selectable are dropped.
            List<ItemBase> result = _raycastResults.Where(CanSelect).Select(r => GetSelectable(r).Item).Distinct().ToList();
            _raycastResults.Clear();
            return result;
        }
        
        private void SelectDeepObject()
        {
            UIUtil.RaycastMousePointer(_raycastResults);
            // Deep mode takes the first unlocked hit as it is, without climbing to a parent.
            ISelectable targetSelectable = GetDefaultSelectable(_raycastResults, true);
            _raycastResults.Clear();
            if (targetSelectable != null)
            {
                _workspace.Selection.Select(targetSelectable);
            }
        }

        public void Update()
        {
            // Focus is refreshed before the counter advances, so a click handled this frame sees
            // the current hover target.
            RefreshFocus();
            _clickCounter.UpdateWithDeltaTime();
        }

        public void RefreshFocus()
        {
            // If the pointer hits nothing, both focus and cursor stay as they were.
            if (UIUtil.RaycastMousePointer() != null)
            {
                bool hasLocked;
                ISelectable target = GetTargetFocus(out hasLocked);

                CurrentFocus = target;

                // The lock cursor shows only when nothing focusable was found and a locked item
                // was hit; otherwise any lock cursor is cleared.
                if (CurrentFocus == null && hasLocked)
                {
                    Cursors.Current = Cursors.LockCursor;
                    return;
                }
                if (Cursors.Current == Cursors.LockCursor)
                {
                    Cursors.Current = null;
                }
            }
        }

        public ItemBase GetTopItem(List<ItemBase> items)
        {
            UIUtil.RaycastMousePointer(_raycastResults);
            // At least one of the given items must be under the pointer, since First throws when
            // no hit matches.
            RaycastResult raycastResult = _raycastResults.First(r => items.Contains(i => i.gameObject == r.gameObject));
            _raycastResults.Clear();
            return raycastResult.gameObject.GetComponent<ItemBase>();
        }

        private ISelectable GetTargetFocus(out bool hasLocked)
        {
            return GetNewFocusItem(out hasLocked);
        }

        private ISelectable GetCurrentSelectable()
        {
            return _workspace.Selection.SelectedItems.FirstOrDefault(s => s.StealChildFocus && s.ContainsMousePointer());
        }
        
        private ISelectable GetNewFocusItem(out bool hasLocked)
        {
            ISelectable targetSelectable = null;
            UIUtil.RaycastMousePointer(_raycastResults);
            hasLocked = false;
            // A hit carrying IBlockSelection, or one under a BlockFocus parent, overrides normal
            // picking, and hasLocked stays false on that path.
            var ignoreFocus = _raycastResults.FirstOrDefault(r => r.gameObject.HasComponent<IBlockSelection>() || r.gameObject.GetComponentInParent<BlockFocus>());
            if (ignoreFocus.gameObject != null)
            {
                // If only BlockFocus matched, GetComponent finds no IBlockSelection and the focus
                // becomes null.
                targetSelectable = ignoreFocus.gameObject.GetComponent<IBlockSelection>()?.Selectable;
            }
            else
            {
                //If holding the child selection keys, select children
                targetSelectable = _workspace.Selection.IsEmpty || ControlsConstants.SelectChildItemKeys.IsAnyKey()
                    ? GetDefaultSelectable(_raycastResults, ControlsConstants.SelectChildItemKeys.IsAnyKey())
                    : GetRelativeSelectable(_raycastResults);
                hasLocked = _raycastResults.Contains(IsLocked);
            }

            //If artboards are dimmed, don't allow selecting items outside the focused artboards
            if (_workspace.ScrollableContainer.IsArtboardsDimmed)
            {
                // When the target is null, the check fails as long as SelectedArtboard is set, and
                // the result is null either way.
                if (targetSelectable?.Item.ParentArtboard != _workspace.SelectedArtboard)
                {
                    targetSelectable = null;
                }
            }

            _raycastResults.Clear();
            return targetSelectable;
        }

        private ISelectable GetRelativeSelectable(List<RaycastResult> raycastResults)
        {
            ISelectable targetSelectable = GetDefaultSelectable(raycastResults, false);
            IList<ISelectable> readOnlySelectableItems =
                _workspace.Selection.SelectedItems.Where(s => !(s.Item is Artboard)).ToList();
            // This runs only when all selected non-artboard items share one parent; with none
            // selected, the count is 0 and it is skipped.
            if (readOnlySelectableItems.GroupBy(s => s.Item.Parent).Count() == 1)
            {
                ItemBase singleItemParent = readOnlySelectableItems.First().Item;
                // Suppose the selection is child B of group G and the pointer is over sibling C.
                // The default choice climbs to G, and B lies inside G, so the first unlocked hit
                // whose parent is G is taken, here C. Hovering then moves between siblings instead
                // of jumping to the group.
                if (targetSelectable != null && singleItemParent.IsNestedIn(targetSelectable.Item))
                {
                    ItemBase parent = readOnlySelectableItems.First().Item.Parent;
                    GameObject nextTargetChild =
                        raycastResults.FirstOrDefault(s => CanSelect(s) && GetSelectable(s).Item.Parent == parent)
                            .gameObject;
                    if (nextTargetChild != null)
                    {
                        targetSelectable = GetSelectable(nextTargetChild);
                    }
                }
            }

            return targetSelectable;
        }
        
        private ISelectable GetDefaultSelectable(List<RaycastResult> raycastResults, bool deepSelection)
        {
            ISelectable targetSelectable = null;
            RaycastResult raycastResult = default(RaycastResult);
            if (!deepSelection)
            {
                // Outside deep mode, a hit that is already selected wins over the hits above it;
                // IsSelected does not check the lock.
                raycastResult = raycastResults.FirstOrDefault(IsSelected);
            }
            if (raycastResult.gameObject == null)
            {
                raycastResult = raycastResults.FirstOrDefault(CanSelect);
            }

            if (raycastResult.gameObject != null)
            {
                targetSelectable = GetSelectable(raycastResult);
                if (!deepSelection)
                {
                    // Climbing lifts an inner hit to the level where selection starts.
                    targetSelectable = GetTopItem(targetSelectable);
                }
            }
            return targetSelectable;
        }

        private ISelectable GetTopItem(ISelectable item)
        {
            // Climbing stops at null, at a selected item, at an artboard, or at an artboard's
            // direct child. For example, X in group G in artboard A gives G; if X is selected, it
            // gives X.
            if (item == null || item.IsSelected || item.Item is Artboard || item.Item.Parent is Artboard)
            {
                return item;
            }
            return GetTopItem(item.Item.Parent.Selectable);
        }

        private bool IsSelected(RaycastResult raycast)
        {
            ISelectable itemSpriteContainer = GetSelectable(raycast);
            return itemSpriteContainer != null && itemSpriteContainer.IsSelected;
        }
        
        private bool CanSelect(RaycastResult raycast)
        {
            ISelectable itemSpriteContainer = GetSelectable(raycast);
            return itemSpriteContainer != null && !itemSpriteContainer.Item.IsLocked;
        }

        private ISelectable GetSelectable(RaycastResult raycast)
        {
            return GetSelectable(raycast.gameObject);
        }

        private ISelectable GetSelectable(GameObject raycastObject)
        {
            ISelectableProvider itemSpriteContainer = raycastObject.GetComponent<ISelectableProvider>();
            // A hit object without an ISelectableProvider maps to null, so CanSelect and
            // IsSelected reject it.
            return itemSpriteContainer?.Selectable;
        }

        private bool IsLocked(RaycastResult raycast)
        {
            ISelectable itemSpriteContainer = GetSelectable(raycast);
            // Unlike CanSelect, this also guards against a selectable whose Item is null.
            return itemSpriteContainer != null && itemSpriteContainer.Item != null && itemSpriteContainer.Item.IsLocked;
        }
        
        public void OnPointerDown(PointerEventData eventData)
        {
            // While selection is disabled, presses are not even counted.
            if (_workspace.IsSelectionDisabled)
            {
                return;
            }
            if (ControlsConstants.SelectionButtons.Contains(eventData.button))
            {
                _clickCounter.Click(Input.mousePosition);
                if (CurrentFocus != null)
                {
                    if (_clickCounter.ClickCount == 1)
                    {
                        _workspace.Select(CurrentFocus.Item);
                    }
                    else if(CurrentFocus.Item.HasChildren)
                    {
                        // Drilling down happens only on repeated clicks over a focus item that has
                        // children; a repeated click elsewhere does nothing.
                        SelectOneLayerDeeper();
                    }
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Clearing through the setter unflags the focused node when the manager is disabled.
            CurrentFocus = null;
        }

        private void SelectOneLayerDeeper()
        {
            UIUtil.RaycastMousePointer(_raycastResults);
            // This takes the deepest unlocked hit and its parents up to, but not including, the
            // focused item, reversed so the level just below the focus comes first. It keeps the
            // first one with a selectable that is hit. For example, with focus G and the pointer
            // over X in H in G, the list becomes [H, X] and H is chosen.
            ItemBase itemBase =
                GetDefaultSelectable(_raycastResults, true)
                    .Item.GetParents(true)
                    .TakeWhile(i => i != CurrentFocus.Item)
                    .Reverse()
                    .ToList()
                    .FirstOrDefault(i => _raycastResults.Contains(r => GetSelectable(r) == i.Selectable && i.Selectable != null));
            _raycastResults.Clear();
            if (itemBase != null)
            {
                _workspace.Selection.Select(itemBase.Selectable);
            }
        }
    }
}
