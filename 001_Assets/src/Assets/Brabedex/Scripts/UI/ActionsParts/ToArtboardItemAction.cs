/*
 * Models an action on an item that jumps to another artboard, and keeps its registration in
 * Artboard.Transitions matched to its current Target. Add and Remove extend the base registration
 * with that transition bookkeeping. Rebind retargets the action after artboards are copied and
 * then refreshes the transition view.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Tweens;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Telriren.UnityUtils.Extensions;
using System.Collections.Generic;
using UnityEngine;
using static Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.ArtboardTransition;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Application = UnityEngine.Application;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public class ToArtboardItemAction : FromArtboardItemAction
    {
        public Artboard Target { get; private set; }

        public ToArtboardItemAction(ActionId actionId, WorkspaceItems.ItemBase source, Artboard target) : base(source, actionId)
        {
            Target = target;
        }

        public override bool IsValid
        {
            // Valid only while both ends are alive, both sit in the same symbol, and the target is
            // not the source's own artboard.
            get { return base.IsValid && Target.IsAlive && Source.IsAlive && !IsDifferentSymbols && Source.ParentArtboard != Target; }
        }

        public bool IsDifferentSymbols
        {
            get
            {
                if (Source.ParentArtboard == null)
                {
                    Debug.Log("huj");
                }
                // When the source has no parent artboard, the left side is null, so this reports
                // different symbols unless Target.ParentSymbol is also null.
                return Source.ParentArtboard?.ParentSymbol != Target.ParentSymbol;
            }
        }

        public override void Add()
        {
            base.Add();
            // Registration runs after base.Add, so the transition list only ever holds actions the
            // base has already accepted.
            Artboard.Transitions.AddAction(this);
        }

        public override void Remove()
        {
            base.Remove();
            Artboard.Transitions.RemoveAction(this);
        }

        public ArtboardTransitionBase GetTransition()
        {
            return Artboard.Transitions.GetTransition(this);
        }

        public override ItemActionBaseData Serialize()
        {
            return new ToArtboardActionData(this);
        }

        /// <summary>
        /// When the mapping is null or gives no artboard, the current Target is kept, so the action
        /// is re-registered even when nothing changed.
        /// </summary>
        public override void Rebind(Dictionary<Artboard, Artboard> artboardsMapping)
        {
            var newTargetArtboard = artboardsMapping?.TryGetValue(Target) ?? Target;
            if (newTargetArtboard != null)
            {
                // Remove runs while Target still holds the old artboard, so unregistering sees the
                // entry that was added under it.
                Remove();
                Target = newTargetArtboard;
                Add();
            }

            Transition.View?.RefreshActions();
        }
    }
}
