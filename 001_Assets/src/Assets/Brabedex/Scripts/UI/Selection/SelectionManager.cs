/*
 * Holds the workspace's selected items and its selected transition. Selecting changes the items'
 * IsSelected flags and raises the change events; a held multiselect key adds to or removes from
 * the selection instead of replacing it, and an item already selected keeps the selection as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public class SelectionManager : BehaviourBase
    {
        private Workspace _workspace;

        /// <summary>
        /// The selection in the order last passed to SelectItems, without nulls or duplicates.
        /// </summary>
        public List<ISelectable> SelectedItems { get; } = new List<ISelectable>();
        public ISelectableTransition SelectedTransition { get; private set; }
        /// <summary>
        /// Set by SelectTransition; any change of the selected items and ClearTransition set it
        /// back to false.
        /// </summary>
        public bool IsTransitionActive { get; private set; }
        /// <summary>
        /// True only while SelectItems flips the items' IsSelected flags and raises
        /// ItemSelectionChangeEvent.
        /// </summary>
        public bool IsSelecting { get; private set; }

        public bool IsEmpty => SelectedItems.Count == 0;
        public bool IsSameArtboard => SelectedItems.IsSameArtboard();
        public bool IsAddToSelection => ControlsConstants.MultiselectKeys.IsAnyKey();

        /// <summary>
        /// Blocked while text is being edited. Otherwise the focused object decides: an
        /// IAllowDelete answers for itself, or else an InputField blocks only while focused. With
        /// nothing focused, hotkeys are not blocked.
        /// </summary>
        public bool IsHotkeysBlocked
        {
            get
            {
                if (_workspace != null && _workspace.EditingText != null)
                {
                    return true;
                }
                var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
                if (selected == null)
                {
                    return false;
                }
                var allowDelete = selected.GetComponent<IAllowDelete>();
                if (allowDelete != null)
                {
                    // Checked before InputField, so an IAllowDelete's answer wins even over a
                    // focused field on the same object.
                    return allowDelete.IsDeleteAllowed;
                }
                var input = selected.GetComponent<InputField>();
                return input != null && input.isFocused;
            }
        }

        public event Action BeforeSelectionChangeEvent;
        public event Action SelectionChangeEvent;
        public event Action<ISelectable> ItemSelectionChangeEvent;
        public event Action<ISelectableTransition> SelectedTransitionChangeEvent;

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponent<Workspace>();
        }

        public void Select(ISelectable selectable)
        {
            if (IsAddToSelection)
            {
                // Toggles the item in a copy: with A and B selected, picking B leaves [A], and
                // picking C gives [A, B, C].
                var items = SelectedItems.ToList();
                if (items.Contains(selectable))
                {
                    items.Remove(selectable);
                }
                else
                {
                    items.Add(selectable);
                }
                SelectItems(items);
            }
            else if (!SelectedItems.Contains(selectable))
            {
                // Without the key, picking an item already selected keeps the whole selection
                // unchanged; any other item replaces it.
                SelectItems(new List<ISelectable> { selectable });
            }
        }

        public void SelectItems(IEnumerable<ItemBase> items)
        {
            SelectItems(items.Select(i => i.Selectable));
        }

        public void SelectItems(IEnumerable<ISelectable> items)
        {
            // Nulls and repeats are dropped, and the same set in any order raises no events: [A,
            // A, B] against a selection of [B, A] returns here.
            var newItems = items.Where(s => s != null).Distinct().ToList();
            if (newItems.Count == SelectedItems.Count && newItems.All(SelectedItems.Contains))
            {
                return;
            }
            IsSelecting = true;
            // Raised before SelectedItems changes, so handlers still see the old selection.
            BeforeSelectionChangeEvent?.Invoke();
            // Both differences are taken before the list is replaced; only items whose membership
            // changes get a new flag and an ItemSelectionChangeEvent.
            var removed = SelectedItems.Where(s => !newItems.Contains(s)).ToList();
            var added = newItems.Where(s => !SelectedItems.Contains(s)).ToList();
            SelectedItems.Clear();
            SelectedItems.AddRange(newItems);
            // Any change of items makes them the active selection, though SelectedTransition stays
            // set.
            IsTransitionActive = false;
            // Deselection comes first, then selection, while SelectedItems already holds the new
            // list.
            foreach (var selectable in removed)
            {
                SetSelected(selectable, false);
            }
            foreach (var selectable in added)
            {
                SetSelected(selectable, true);
            }
            IsSelecting = false;
            SelectionChangeEvent?.Invoke();
        }

        public void DeselectItem(ISelectable selectable)
        {
            if (SelectedItems.Contains(selectable))
            {
                // Goes through SelectItems so the usual events fire; an item that is not selected
                // changes nothing.
                SelectItems(SelectedItems.Where(s => s != selectable).ToList());
            }
        }

        public void ClearSelection()
        {
            SelectItems(new List<ISelectable>());
        }

        public void TryClearSelection(PointerEventData eventData)
        {
            // Only selection buttons clear, and not while a multiselect key is held.
            if (ControlsConstants.SelectionButtons.Contains(eventData.button) && !IsAddToSelection)
            {
                ClearSelection();
            }
        }

        // The first press selects the current artboard's top items; the next, once they are all
        // selected, selects the artboards themselves.
        public void SelectAll()
        {
            if (IsHotkeysBlocked || _workspace.Current == null)
            {
                return;
            }
            var artboard = _workspace.SelectedArtboard;
            // Locked items and items without a selectable are left out; with no selected artboard,
            // or none of its items left, the press selects every artboard at once.
            var content = artboard != null
                ? artboard.GetChildren().Where(i => !i.IsLocked).Select(i => i.Selectable).Where(s => s != null).ToList()
                : new List<ISelectable>();
            if (content.Count > 0 && !content.All(SelectedItems.Contains))
            {
                SelectItems(content);
            }
            else
            {
                SelectItems(_workspace.Current.Root.Artboards.Select(a => a.Selectable).Where(s => s != null).ToList());
            }
        }

        public void SelectTransition(ISelectableTransition transition)
        {
            if (transition == null)
            {
                DeselectTransition();
                return;
            }
            // Selecting the same transition again skips the flag changes but still makes it active
            // and raises the event.
            if (SelectedTransition != transition)
            {
                if (SelectedTransition != null)
                {
                    SelectedTransition.IsSelected = false;
                }
                SelectedTransition = transition;
                SelectedTransition.IsSelected = true;
            }
            IsTransitionActive = true;
            SelectedTransitionChangeEvent?.Invoke(SelectedTransition);
        }

        public void DeselectTransition()
        {
            if (SelectedTransition != null)
            {
                SelectedTransition.IsSelected = false;
            }
            // DeselectTransition clears the flag first; ClearTransition alone forgets the
            // transition and leaves its IsSelected as it was.
            ClearTransition();
        }

        public void ClearTransition()
        {
            if (SelectedTransition == null)
            {
                // With no transition selected nothing happens: no event, and IsTransitionActive
                // keeps its value.
                return;
            }
            SelectedTransition = null;
            IsTransitionActive = false;
            SelectedTransitionChangeEvent?.Invoke(null);
        }

        private void SetSelected(ISelectable selectable, bool value)
        {
            selectable.IsSelected = value;
            ItemSelectionChangeEvent?.Invoke(selectable);
        }
    }
}
