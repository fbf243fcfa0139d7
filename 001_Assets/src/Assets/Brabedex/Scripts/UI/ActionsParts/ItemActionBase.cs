/*
 * The base of every link: a source item plus an ActionId. Add and Remove keep the link in the
 * source's Actions list and in the ActionId's own registry, always together. Transition and View
 * start empty and are assigned from outside through SetTransition and SetView.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public abstract class ItemActionBase
    {
        public ItemBase Source { get; private set; }
        public ActionId ActionId { get; private set; }

        public virtual string Text
        {
            // The display text combines the source item's name with the action text, using the
            // shared transition name format.
            get { return Messages.TransitionNameFormat.FormatThis(Source.ItemName, ActionId.Text); }
        }

        public virtual bool IsValid
        {
            get { return Source.ParentArtboard != null && ActionId.IsValid; }
        }

        public IActionView View { get; private set; }

        public TransitionBase Transition { get; private set; }

        protected ItemActionBase(ItemBase source, ActionId actionId)
        {
            SetSource(source);
            ActionId = actionId;
        }

        public void SetTransition(TransitionBase transition)
        {
            Transition = transition;
        }

        public void SetView(IActionView view)
        {
            View = view;
        }

        public abstract ItemActionBaseData Serialize();

        public virtual void Add()
        {
            Source.Actions.Add(this);
            ActionId.Add(this);
        }

        public virtual void Remove()
        {
            Source.Actions.Remove(this);
            ActionId.Remove(this);
        }

        public void ChangeSymbolEvent(SymbolEvent newEvent)
        {
            // The link is removed from the old ActionId before the swap and added to the new one
            // after, so it is never listed under both.
            ActionId.Remove(this);
            ActionId = new ActionId(newEvent);
            ActionId.Add(this);
        }

        public void SetSource(ItemBase item)
        {
            Source = item;
        }

        public virtual void Destroy()
        {
        }

        public abstract void Rebind(Dictionary<Artboard, Artboard> artboardsMapping);

        /// <summary>
        /// Only links of the same concrete class can conflict. Same source plus same action is
        /// always a conflict. For Auto and Default, the same ActionId alone is enough, so two Auto
        /// links of one class conflict even when their sources differ.
        /// </summary>
        public virtual bool IsConflictingWith(ItemActionBase other)
        {
            if (other.GetType() == GetType())
            {
                if (other.Source == Source && other.ActionId == ActionId)
                {
                    return true;
                }
                if (ActionId.Type == ActionType.Auto || ActionId.Type == ActionType.Default)
                {
                    if (other.ActionId == ActionId)
                        return true;
                }
            }
            return false;
        }
    }
}
