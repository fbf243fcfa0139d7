/*
 * Static helpers that apply and revert one property binding of an item at a given scroll value.
 * They also work out the range a rectangle's bindings can span along one axis, using drag bounds
 * for draggable items and child bounds for the rest.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Bindings
{
	public static class BindingUtil
	{
		public static void SetBinding(ItemBindings bindings, int scrollValue, ItemBase item,
									  CommandPropertyValue property, out object oldValue)
		{
			// The item is put back to the property's old value before the binding is stored, and
			// only afterwards given the new value. The binding's previous value comes back through
			// oldValue so UndoBinding can restore it.
			item.SetPropertyValue(property.Name, property.OldValue);
			bindings.SetBinding(property.Name, scrollValue, item, property.NewValue, out oldValue);
			item.SetPropertyValue(property.Name, property.NewValue);
		}

		public static void UndoBinding(ItemBindings bindings, int scrollValue, ItemBase item,
									   CommandPropertyValue property, object oldValue)
		{
			// A null oldValue is read as "there was no earlier binding", so the binding is
			// removed. Otherwise the earlier value is stored again and the returned value is
			// discarded.
			if(oldValue == null)
				bindings.RemoveBinding(property.Name, scrollValue, item);
			else
			{
				object value;
				bindings.SetBinding(property.Name, scrollValue, item, oldValue, out value);
			}
			item.SetPropertyValue(property.Name, property.OldValue);
		}

		public static BindingBounds GetBounds(Rectangle item, Axis axis)
		{
			if(item.GetMovementType(axis) == MovementType.Drag)
			{
				var bounds = ItemRuntimeDragAndDropper.CalculateItemDragBounds(item);
				return new BindingBounds(bounds.Min.Get(axis), bounds.Max.Get(axis));
			}

			// For items that are not dragged, the bounds of the children are taken in the item's
			// own rect transform.
			var rawBounds = item.GetChildrenBoundsIn(item.RectTransform, false);
			// The left limit is derived from the negated upper corner of the child bounds and
			// shifted by the item's width on X. The right limit comes from the negated lower
			// corner and is shifted by the item's height on Y.
			var maxLeft = (-rawBounds.max).Get(axis).Min(0);
			if(axis == Axis.X)
				maxLeft += item.Width;
			var maxRight = (-rawBounds.min).Get(axis).Max(0);
			if(axis == Axis.Y)
				maxRight -= item.Height;
			return new BindingBounds(maxLeft, maxRight);
		}
	}
}
