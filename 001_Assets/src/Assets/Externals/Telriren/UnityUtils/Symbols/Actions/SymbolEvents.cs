/*
 * Keeps a symbol's events as the base list's transitions, one for each distinct name. GetEvent
 * returns the event with a given name and creates and registers one on first request. An action
 * maps to an existing event by its name, and enumeration yields the registered events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brabedex.Scripts.UI.ActionParts.TransitionHolders;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Actions
{
    public class SymbolEvents : TransitionsListBase<ExternalAction, SymbolEvent>, IEnumerable<SymbolEvent>
    {
        private const string NamePrefix = "Action";

        /// <summary>
        /// Tries "Action1", "Action2" and so on and returns the first name no event uses. With
        /// Action1 and Action3 taken, it returns Action2.
        /// </summary>
        public string GetNextName()
        {
            string result;
            var i = 1;
            do
            {
                result = NamePrefix + i;
                i++;
            } while (Transitions.Contains(t => t.Name == result));

            return result;
        }

        protected override SymbolEvent GetExistingTransition(ExternalAction action)
        {
            return GetExistingEventByName(action.Name);
        }

        public SymbolEvent GetEvent(string name)
        {
            var existingEvent = GetExistingEventByName(name);
            if (existingEvent == null)
            {
                existingEvent = new SymbolEvent(name);
                RegisterTransition(existingEvent);
            }

            return existingEvent;
        }

        private SymbolEvent GetExistingEventByName(string name)
        {
            return Transitions.FirstOrDefault(t => t.Name == name);
        }

        protected override SymbolEvent CreateTransition(ExternalAction action)
        {
            return new SymbolEvent(action.Name);
        }

        /// <summary>
        /// The `new` keyword hides the base GetEnumerator so that foreach over SymbolEvents yields
        /// SymbolEvent, and the non-generic interface method forwards to it.
        /// </summary>
        public new IEnumerator<SymbolEvent> GetEnumerator()
        {
            return Transitions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
