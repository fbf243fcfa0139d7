/*
 * Describes one keyframe by its bindings, item, property name, position and value, so it can be
 * removed and later re-created through the bindings.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class KeyframeData
	{
		public readonly ItemBindings Bindings;
		public readonly ItemBase BindedItem;
		public readonly string PropertyName;
		public int ScrollValue;
		public object BindedValue;

		public KeyframeData(BindingKeyframe keyframe)
		{
			BindedValue = keyframe.BindedValue;
			ScrollValue = keyframe.ScrollValue;
			PropertyName = keyframe.Parent.PropertyName;
			BindedItem = keyframe.Parent.Item;
			Bindings = keyframe.Parent.Bindings;
		}

		/// <summary>
		/// Only locates a property's keyframes; ScrollValue and BindedValue keep their defaults of
		/// zero and null.
		/// </summary>
		public KeyframeData(ItemBindings bindings, ItemBase bindedItem, string propertyName)
		{
			Bindings = bindings;
			BindedItem = bindedItem;
			PropertyName = propertyName;
		}

		public PropertyKeyframesBase Keyframes => Bindings.GetKeyframes(PropertyName, BindedItem);

		/// <summary>
		/// Re-creates the keyframe at ScrollValue with BindedValue, discarding any value already
		/// there.
		/// </summary>
		public void Add() =>
			Bindings.SetBinding(PropertyName, ScrollValue, BindedItem, BindedValue, out var _);

		public void Remove() =>
			Bindings.RemoveBinding(PropertyName, ScrollValue, BindedItem);
	}
}
