/*
 * Keeps a list of transitions that actions are grouped into; subclasses decide which existing
 * transition matches an action and how to build a new one. AddAction and RemoveAction both go
 * through GetTransition, which creates and registers a transition when no match exists and raises
 * CreateTransitionEvent for it. Callers can show, hide, enumerate or filter the registered
 * transitions, and Destroy tears down their views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Brabedex.Scripts.UI.ActionParts.TransitionHolders
{
    public abstract class TransitionsListBase<TAction, TTransition> : IEnumerable<TTransition>
        where TAction : ItemActionBase where TTransition : TransitionBase
    {
        /// <summary>
        /// Raised from RegisterTransition only for newly created transitions, never for ones found
        /// by GetExistingTransition.
        /// </summary>
        public event Action<TTransition> CreateTransitionEvent;
        protected readonly List<TTransition> Transitions = new List<TTransition>();

        public bool IsEmpty => Transitions.IsEmpty();

        public virtual TTransition AddAction(TAction action)
        {
            var transition = GetTransition(action);
            transition.AddAction(action);
            return transition;
        }

        /// <summary>
        /// Because GetTransition creates on a miss, removing an action with no matching transition
        /// creates and registers an empty one; transitions are never taken out of the list here.
        /// </summary>
        public virtual TTransition RemoveAction(TAction action)
        {
            var transition = GetTransition(action);
            transition.RemoveAction(action);
            return transition;
        }

        public virtual void HideTransitions()
        {
            foreach (var transition in Transitions)
            {
                transition.Hide();
            }
        }

        public virtual void ShowTransitions()
        {
            foreach (var transition in Transitions)
            {
                transition.Show();
            }
        }

        /// <summary>
        /// Lookup-or-create: returns the existing match or a newly registered transition.
        /// </summary>
        public TTransition GetTransition(TAction action)
        {
            var result = GetExistingTransition(action);
            if (result == null)
            {
                result = CreateTransition(action);
                RegisterTransition(result);
            }

            return result;
        }

        protected abstract TTransition GetExistingTransition(TAction action);
        protected abstract TTransition CreateTransition(TAction action);

        protected void RegisterTransition(TTransition result)
        {
            Transitions.Add(result);
            CreateTransitionEvent.Dispatch(result);
        }

        public List<TTransition> GetValidTransitions()
        {
            // Builds a new list on each call containing only transitions whose IsValid is true;
            // changes to it do not affect Transitions.
            return Transitions.Where(t => t.IsValid).ToList();
        }

        public IEnumerator<TTransition> GetEnumerator()
        {
            return Transitions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Destroys only the views, skipping transitions without one; the Transitions list itself
        /// is not cleared.
        /// </summary>
        public void Destroy()
        {
            foreach (var transition in Transitions)
            {
                if (transition.View != null)
                {
                    transition.View.Destroy();
                }
            }
        }
    }
}
