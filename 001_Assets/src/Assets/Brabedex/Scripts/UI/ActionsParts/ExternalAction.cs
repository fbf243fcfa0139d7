/*
 * A link that leaves the current symbol as an event of the artboard's parent symbol. Add registers
 * it both with that symbol's events and with the artboard's external transition list. Remove
 * undoes both registrations. Rename and Rebind do a full remove and add, so both registrations
 * follow a new name or a new parent symbol.
 */
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.Actions;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public class ExternalAction : FromArtboardItemAction
    {
        public string Name { get; private set; }

        public Symbol Symbol { get; private set; }

        public SymbolEvent SymbolEvent { get; private set; }

        /// <summary>
        /// With no name given, the next free event name is taken from the source's parent symbol.
        /// </summary>
        public ExternalAction(ItemBase source, ActionId actionId) 
            : this(source, actionId, source.ParentSymbol.Events.GetNextName())
        {
        }
        
        public ExternalAction(ItemBase source, ActionId actionId, string name) 
            : base(source, actionId)
        {
            Name = name;
        }

        public override ItemActionBaseData Serialize()
        {
            return new ExternalActionData(this);
        }

        public void Rename(string newName)
        {
            // The action is removed under its old name before renaming, then added again under the
            // new one.
            Remove();
            Name = newName;
            Add();
        }
        

        public override void Rebind(Dictionary<Artboard, Artboard> artboardsMapping)
        {
            Remove();
            Add();
            Transition.View?.RefreshActions();
        }

        public override void Remove()
        {
            base.Remove();
            // Remove uses the Symbol captured by the last Add, so it must only follow an Add.
            Symbol.Events.RemoveAction(this);
            Artboard.Transitions.ExternalTransition.RemoveAction(this);
        }

        public override void Add()
        {
            base.Add();
            // The symbol is read from the artboard on every Add, so Rebind picks up a changed
            // parent symbol.
            Symbol = Artboard.ParentSymbol;
            SymbolEvent = Symbol.Events.AddAction(this);
            Artboard.Transitions.ExternalTransition.AddAction(this);
        }
    }
}
