/*
 * Tracks a transition's actions, grouped by the item each action comes from. Only valid actions
 * count toward emptiness, the count, and lookups. Adding an action links it back to this
 * transition, and adding or removing one raises ActionsChangeEvent. CreateView builds the concrete
 * view through the subclass. It positions the view when the transition's symbol is the workspace's
 * current one and hides it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Collections;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions 
{
    public abstract class TransitionBase
    {
        public TransitionViewBase View { get; private set; }
        
        public event Action ActionsChangeEvent;
        
        public abstract Symbol Symbol { get; }
        
        /// <summary>
        /// Keyed by the action's source item, so one item can contribute several actions to the
        /// same transition.
        /// </summary>
        private readonly MultiDictionary<ItemBase, ItemActionBase> _actions = new MultiDictionary<ItemBase, ItemActionBase>();
        
        protected TransitionBase(){}

        protected abstract TransitionViewBase DoCreateView(Workspace workspace);

        /// <summary>
        /// By default a transition is valid exactly when it has at least one valid action;
        /// subclasses may add conditions.
        /// </summary>
        public virtual bool IsValid => !IsEmpty;
        
        /// <summary>
        /// Stored but invalid actions do not count, so a transition holding only invalid actions is
        /// empty; the null-conditional plus "!= true" also treats a missing map as empty.
        /// </summary>
        public bool IsEmpty => _actions?.Entries().Any(e => e.Value.IsValid) != true;
        public int ValidActionsCount => GetValidActions().Count;

        public List<ItemActionBase> GetValidActions() =>
            _actions.Entries().Where(e => e.Value.IsValid)
                .Select(e => e.Value)
                .ToList();

        /// <summary>
        /// Returns the first stored action that is valid and passes the predicate, checked through
        /// IsNullOrTrue.
        /// </summary>
        public ItemActionBase GetValidAction(Predicate<ItemActionBase> predicate = null) => 
            _actions.Entries().FirstOrDefault(e => e.Value.IsValid && predicate.IsNullOrTrue(e.Value)).Value;

        public void AddAction(ItemActionBase action)
        {
            _actions.Add(action.Source, action);
            // The action gets a back-reference to this transition before listeners are notified,
            // so handlers see the link.
            action.SetTransition(this);
            ActionsChangeEvent.Dispatch();
        }

        public void RemoveAction(ItemActionBase action)
        {
            _actions.Remove(action.Source, action);
            ActionsChangeEvent.Dispatch();
        }

        public void CreateView(Workspace workspace)
        {
            View = DoCreateView(workspace);
            // Only transitions of the symbol currently shown get positioned right away; the rest
            // start hidden.
            if (Symbol == workspace.Current)
                View.UpdatePositionImmediate();
            else Hide();
        }

        public void Hide()
        {
            if (View != null)
            {
                View.IsVisible = false;
            }
        }

        public void Show()
        {
            // Show does nothing for an invalid or empty transition, so a view with no valid
            // actions stays hidden.
            if (!IsValid || IsEmpty) return;
            if (View != null)
            {
                View.IsVisible = true;
            }
        }
    }
}
