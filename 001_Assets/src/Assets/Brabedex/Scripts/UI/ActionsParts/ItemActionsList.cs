/*
 * Keeps one item's list of actions and answers which of them are currently valid. Validity is read
 * from each action at every call rather than cached, so the answers follow artboards and items as
 * they die or move. Selection is pushed down to the action views. Rebind hands the artboard
 * mapping to every action after artboards are copied.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Containers;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public class ItemActionsList :IEnumerable<ItemActionBase>, ISelectableTransition
    {
        private readonly ItemBase _item;
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    // Views are refreshed only on a real change, so setting the same value again
                    // does no work.
                    _isSelected = value;
                    RefreshSelectedViews();
                }
            }
        }

        public bool DeselectWithActions => true;

        private readonly List<ItemActionBase> _actions = new List<ItemActionBase>();

        public ItemActionsList(ItemBase item)
        {
            _item = item;
        }

        private IItemContainer Container => _item.GetComponent<IItemContainer>();

        public int Count => _actions.Count;

        public void Add(ItemActionBase itemAction)
        {
            _actions.Add(itemAction);
        }

        public void Remove(ItemActionBase itemAction)
        {
            _actions.Remove(itemAction);
        }


        /// <summary>
        /// Invalid actions stay in _actions; they are only filtered out here and in the other
        /// queries.
        /// </summary>
        public List<ItemActionBase> GetValidActions()
        {
            return _actions.Where(t => t.IsValid).ToList();
        }

        /// <summary>
        /// Wraps the actions that currently fail IsValid, the counterpart of GetValidActions.
        /// </summary>
        public RemovedActions GetInvalidTransitions()
        {
            return new RemovedActions(_actions.Where(t => !t.IsValid));
        }

        public bool Contains(ActionType type)
        {
            return GetValid(type) != null;
        }

        /// <summary>
        /// Returns every valid match, while the ActionType overload below returns only the first.
        /// </summary>
        public List<ItemActionBase> GetValid(ActionId id)
        {
            return _actions.FindAll(a => a.ActionId == id && a.IsValid);
        }

        public ItemActionBase GetValid(ActionType type)
        {
            return _actions.Find(a => a.ActionId == type && a.IsValid);
        }

        public void Clear()
        {
            _actions.Clear();
        }

        public IEnumerator<ItemActionBase> GetEnumerator()
        {
            return _actions.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// True both for an empty list and for one that holds only invalid actions, while Count
        /// includes invalid ones.
        /// </summary>
        public bool IsEmpty()
        {
            return _actions.All(a => !a.IsValid);
        }

        public void Destroy()
        {
            foreach (var action in _actions)
            {
                action.Destroy();
            }
        }

        public void Rebind(Dictionary<Artboard, Artboard> artboardsMapping)
        {
            RebindTransitions(_actions, artboardsMapping);
        }

        private static void RebindTransitions(List<ItemActionBase> transitions, Dictionary<Artboard, Artboard> artboardsMapping)
        {
            // Iterates a copy, because an action's Rebind may remove and re-add actions
            // (ToArtboardItemAction.Rebind calls Remove and Add), and changing _actions during a
            // foreach over it would throw.
            foreach (var transition in transitions.ToList())
            {
                transition.Rebind(artboardsMapping);
            }
        }

        /// <summary>
        /// Все действия, которые конфликтуют с указанным.
        /// </summary>
        public List<ItemActionBase> GetConflicts(ItemActionBase action)
        {
            return _actions.Where(a => a.IsConflictingWith(action)).ToList();
        }

        private void RefreshSelectedViews()
        {
            // Actions without a view are skipped; the rest take the list's selection state.
            foreach (var action in _actions)
            {
                if (action.View != null)
                    action.View.IsSelected = IsSelected;
            }
        }

        public void RefreshTransitions()
        {
            foreach (var action in _actions)
            {
                // Only actions whose transition already has a view are refreshed.
                if (action.Transition?.View != null)
                {
                    action.Transition.View.RefreshVisibility();
                }
            }
        }
    }
}
