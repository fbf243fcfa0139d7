/*
 * Old and new value pair for one named item property, used by commands to apply and undo changes.
 * Both directions first notify the item and then write the value. Afterwards, the item's parent
 * artboard is asked to dispatch a bounds change.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Properties
{
	public class CommandPropertyValue
	{
		public readonly string Name;

		public object OldValue { get; private set; }
		public object NewValue { get; private set; }

		public CommandPropertyValue(ItemProperty name, object oldValue, object newValue) : this(name.ToString(), oldValue, newValue) { }

		/// <summary>
		/// With this constructor, NewValue stays null until SetNewValue is called.
		/// </summary>
		public CommandPropertyValue(string name, object oldValue)
		{
			Name = name;
			OldValue = oldValue;
		}

		public CommandPropertyValue(string name, object oldValue, object newValue)
		{
			Name = name;
			OldValue = oldValue;
			NewValue = newValue;
		}
		
		public bool IsChanged {
			// Uses object.Equals, so boxed values compare by value and two nulls count as
			// unchanged.
			get { return !object.Equals(NewValue, OldValue); }
		}

		public void SetOldValue(object value)
		{
			OldValue = value;
		}

		public void SetNewValue(object value)
		{
			NewValue = value;
		}
		
		public void Apply(ItemBase item)
		{
			SetItemProperty(item, NewValue);
			DispatchBoundsChanged(item);
		}

		public void Undo(ItemBase item)
		{
			SetItemProperty(item, OldValue);
			DispatchBoundsChanged(item);
		}

		private void SetItemProperty(ItemBase item, object newValue)
		{
			item.BeforePropertyChanged(Name, newValue);
			item.SetPropertyValue(Name, newValue);
		}

		private static void DispatchBoundsChanged(ItemBase item)
		{
			item.ParentArtboard.DispatchBoundsChanged();
		}
	}
}
