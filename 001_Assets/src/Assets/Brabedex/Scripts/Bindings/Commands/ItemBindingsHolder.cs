/*
 * Writes a batch of property values as bindings of one item at one scroll position and restores
 * them on undo. Apply records each property's previous value at the same index as the property.
 * Undo needs Apply to have run first, or it has no values to restore.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class ItemBindingsHolder
	{
		private readonly ItemBindings _bindings;
		private readonly int _scrollValue;
		public readonly ItemBase Item;
		private readonly CommandPropertyValue[] _properties;
		private readonly object[] _oldValues;

		public ItemBindingsHolder(ItemBindings bindings, int scrollValue, ItemBase item, CommandPropertyValue[] properties)
		{
			_bindings = bindings;
			_scrollValue = scrollValue;
			Item = item;
			_properties = properties;
			_oldValues = new object[properties.Length];
		}

		public void Apply()
		{
			for(int i = 0; i < _properties.Length; ++i)
			{
				var property = _properties[i];
				BindingUtil.SetBinding(_bindings, _scrollValue, Item, property, out var oldValue);

				_oldValues[i] = oldValue;
			}
		}

		public void Undo()
		{
			for (int i = 0; i < _properties.Length; ++i)
			{
				var property = _properties[i];
				var oldValue = _oldValues[i];
				BindingUtil.UndoBinding(_bindings, _scrollValue, Item, property, oldValue);
			}
		}

		public void SetNewValues(CommandPropertyValue[] values, Workspace workspace)
		{
			foreach (var value in values)
			{
				// Each incoming value is matched by name to one of the properties this holder was
				// built with.
				var property = _properties.FindAny(v => v.Name == value.Name);
				property.SetNewValue(value.NewValue);
				// The old value is discarded here so that Undo still restores the state from
				// before Apply, not an intermediate edit. The properties panel and the preview are
				// then refreshed for that one property.
				BindingUtil.SetBinding(_bindings, _scrollValue, Item, property, out var _);
				
				workspace.PropertiesChanger.RefreshProperty(Item, value.Name);
				workspace.Preview.RefreshProperty(Item, value.Name);
			}
		}
	}
}
