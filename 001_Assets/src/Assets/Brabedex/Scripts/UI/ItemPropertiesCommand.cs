/*
 * Snapshots named properties of one item so a change can be applied and undone. Names are
 * registered first, old values are read from the item into Values, and new values are recorded
 * later, either from the item or from given values. Apply and Undo write each value back and then
 * ask the workspace PropertiesChanger to refresh every stored property. GetChangedProperties and
 * ClearUnchangedProperties narrow the snapshot to the properties that actually differ.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.UI
{
    public class ItemPropertiesHolder : ItemPropertiesHolderBase
    {
        public ItemPropertiesHolder(ItemBase item, params CommandPropertyValue[] values) : base(item)
        {
            foreach (CommandPropertyValue value in values)
            {
                // Names are registered and old values saved before the given values are applied,
                // so Values holds the item's prior state. Reversing the order would record the new
                // values as old.
                AddProperty(value.Name);
            }
            SaveOldValues();
            SetNewValuesOffset(values);
        }
    }

    /// <summary>
    /// Contains item property state at initial stage (e.g. item loaded or entered binding mode) and the runtime changes
    /// </summary>
    public abstract class ItemPropertiesHolderBase
    {
        public readonly ItemBase Item;
        /// <summary>
        /// Filled by SaveOldValues in the order the properties were registered.
        /// </summary>
        public readonly List<CommandPropertyValue> Values = new List<CommandPropertyValue>();

        private readonly List<string> _properties = new List<string>();

        protected ItemPropertiesHolderBase(ItemBase item)
        {
            Item = item;
        }

        protected void AddProperty(ItemProperty property)
        {
            AddProperty(property.ToString());
        }

        protected void AddProperty(string property)
        {
            _properties.Add(property);
        }

        protected void AddProperties(params ItemProperty[] properties)
        {
            foreach (ItemProperty property in properties)
            {
                AddProperty(property);
            }
        }

        public CommandPropertyValue[] GetChangedProperties(Item item)
        {
            List<CommandPropertyValue> result = new List<CommandPropertyValue>();
            foreach (CommandPropertyValue property in Values)
            {
                // Compares each stored old value with the current value on the given item, which
                // need not be Item.
                TryAddProperty(property.OldValue, item, property.Name, result);
            }

            return result.ToArray();
        }

        public void ClearUnchangedProperties()
        {
            foreach (var commandProperty in Values.Where(v => !v.IsChanged).ToList())
            {
                Values.Remove(commandProperty);
            }
        }

        private void TryAddProperty(object oldValue, Item item, string property, List<CommandPropertyValue> result)
        {
            object newValue = item.GetPropertyValue(property);
            // object.Equals handles nulls and compares boxed values by value. For example, old 10
            // and current 10 as ints are equal and skipped, while old 10 and current 12 add an
            // entry.
            if (!Equals(newValue, oldValue))
            {
                result.Add(new CommandPropertyValue(property, oldValue, newValue));
            }
        }

        protected void SetNewValue(string property, object value)
        {
            // The property must already be in Values; First throws otherwise.
            Values.First(v => v.Name == property).SetNewValue(value);
        }

        protected void SaveOldValues()
        {
            foreach (string property in _properties)
            {
                Values.Add(new CommandPropertyValue(property, Item.GetPropertyValue(property)));
            }
        }

        /// <summary>
        /// Reads actual values from item to this class
        /// </summary>
        public ItemPropertiesHolderBase SaveNewValues()
        {
            // Pairs _properties[i] with Values[i] by index, relying on SaveOldValues having added
            // one value per property in the same order.
            for (int i = 0; i < _properties.Count; i++)
            {
                string property = _properties[i];
                Values[i].SetNewValue(Item.GetPropertyValue(property));
            }

            return this;
        }

        public void Apply(Workspace workspace)
        {
            foreach (CommandPropertyValue value in Values)
            {
                value.Apply(Item);
            }

            RefreshPreview(workspace);
        }

        public void Undo(Workspace workspace)
        {
            foreach (CommandPropertyValue value in Values)
            {
                value.Undo(Item);
            }

            RefreshPreview(workspace);
        }

        /// <summary>
        /// Gets shown when command is executed for the first time and value was changed already
        /// </summary>
        public void SetNewValuesOffset(CommandPropertyValue[] values)
        {
            foreach (CommandPropertyValue value in values)
            {
                // Each given name must already be registered. The value is recorded as new and
                // also written to the item.
                Values.Find(v => v.Name == value.Name).SetNewValue(value.NewValue);
                value.Apply(Item);
            }
        }

        public void RefreshPreview(Workspace workspace)
        {
            foreach (CommandPropertyValue value in Values)
            {
                workspace.PropertiesChanger.RefreshProperty(Item, value.Name);
            }
        }
    }
}
