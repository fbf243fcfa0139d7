/*
 * A link that switches an embedded symbol item to one of its state artboards. Besides the source's
 * action list, it is also registered in the target's transitions. Execute plays the change as a
 * tween.
 */
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols.Actions;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public class InternalAction : ItemActionBase
    {
        public Artboard Artboard { get; private set; }
        public readonly SymbolItem Target;
        public InternalAction(ItemBase source, ActionId actionId, SymbolItem target, Artboard artboard) 
            : base(source, actionId)
        {
            Target = target;
            Artboard = artboard;
        }

        public override bool IsValid
        {
            get
            {
                // Valid only while the source, the target and the artboard all still exist and the
                // source and target share a parent artboard.
                return base.IsValid && Source != null && Target != null && Artboard != null &&
                       Source.ParentArtboard == Target.ParentArtboard && 
                       Source.IsAlive && Target.IsAlive && Artboard.IsAlive;
            }
        }

        public override ItemActionBaseData Serialize()
        {
            return new InternalActionData(this);
        }

        public override void Add()
        {
            base.Add();
            Target.Transitions.AddAction(this);
        }

        public override void Remove()
        {
            base.Remove();
            Target.Transitions.RemoveAction(this);
        }

        public void SetArtboard(Artboard artboard)
        {
            Artboard = artboard;
        }

        public override void Rebind(Dictionary<Artboard, Artboard> artboardsMapping)
        {
        }

        /// <summary>
        /// Conflicts match on action, target and source only. Two links that differ only in their
        /// state artboard therefore conflict.
        /// </summary>
        public override bool IsConflictingWith(ItemActionBase itemAction)
        {
            var other = itemAction as InternalAction;
            return other != null && other.ActionId == ActionId && other.Target == Target && other.Source == Source;
        }

        public void Execute()
        {
            Target.TweenArtboard(Artboard);
        }
    }
}
