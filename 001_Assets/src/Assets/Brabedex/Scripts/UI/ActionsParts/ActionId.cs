/*
 * A value that identifies an action as either a built-in ActionType or a custom SymbolEvent, with
 * each constructor setting only one of the two fields. Text, validity and the interactable check
 * look at whichever field is set. Equality matches the event by reference and the type by value.
 * Add and Remove keep the event's list of the actions that use it.
 */
using Assets.Brabedex.Scripts.Serialization.Items;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public struct ActionId
    {
        public readonly SymbolEvent SymbolEvent;
        public readonly ActionType? Type;

        public ActionId(ActionType type) : this()
        {
            Type = type;
        }

        public ActionId(SymbolEvent action) : this()
        {
            SymbolEvent = action;
        }

        /// <summary>
        /// A built-in type is always valid; a custom event relies on its own validity.
        /// </summary>
        public bool IsValid => SymbolEvent == null || SymbolEvent.IsValid;

        public string Text
        {
            get
            {
                if (Type != null) return Type.ToString();
                return SymbolEvent.Name;
            }
        }

        public bool RequiresInteractable()
        {
            // Custom events always require an interactable. Otherwise ActionTypes decides, which
            // reads Type.Value, so Type must be set whenever no event is.
            return SymbolEvent != null || ActionTypes.RequiresInteractable(Type.Value);
        }

        public static bool operator ==(ActionId a, ActionType b)
        {
            // SymbolEvent is ignored here. An event-based id has a null Type, so it never equals
            // any ActionType.
            return a.Type == b;
        }

        public static bool operator !=(ActionId a, ActionType b)
        {
            return !(a == b);
        }

        public static bool operator ==(ActionId a, ActionId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ActionId a, ActionId b)
        {
            return !(a == b);
        }

        public bool Equals(ActionId other)
        {
            // Two distinct events with the same name are still different ids, because events are
            // matched by reference.
            return ReferenceEquals(SymbolEvent, other.SymbolEvent) && Type == other.Type;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is ActionId && Equals((ActionId) obj);
        }

        public override int GetHashCode()
        {
            return ((SymbolEvent != null ? SymbolEvent.GetHashCode() : 0) * 397) ^ Type.GetHashCode();
        }

        public void Add(ItemActionBase action)
        {
            // Only event-based ids record which actions use them; for built-in types this does
            // nothing.
            SymbolEvent?.AddUsedInAction(action);
        }

        public void Remove(ItemActionBase action)
        {
            SymbolEvent?.RemoveUsedInAction(action);
        }

        public ActionIdData Serialize()
        {
            return new ActionIdData(this);
        }
    }
}
