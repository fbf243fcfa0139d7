/*
 * Helpers for scroll properties and for the combined bounds of an item and its children. The
 * bounds helpers measure every child in the children container, plus the item itself, in a chosen
 * coordinate space.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using Item = Assets.Brabedex.Scripts.WorkspaceItems.Item;

namespace Assets.Brabedex.Scripts.Movement
{
public static class MovementUtil
{
	/// <summary>
	/// Maps Horizontal to Vertical and the reverse, and throws for any other property name.
	/// </summary>
	public static string GetOtherScrollProperty(string property)
	{
		if (property == ItemProperty.Horizontal.ToString())
		{
			return ItemProperty.Vertical.ToString();
		}
		
		if (property == ItemProperty.Vertical.ToString())
		{
			return ItemProperty.Horizontal.ToString();
		}

		throw new Exception("Unknown scroll property " + property);
	}

	public static Rect GetChildrenBoundsWithContent(Item item)
	{
		return ChildrenBoundsWithContent(item, item.ChildrenContainer);
	}

	public static Rect GetChildrenBoundsInItem(Item item)
	{
		return ChildrenBoundsWithContent(item, item.RectTransform);
	}

	/// <summary>
	/// The result is the smallest rectangle holding every child's bounds and the item's own bounds,
	/// in the target's space.
	/// </summary>
	private static Rect ChildrenBoundsWithContent(Item item, RectTransform target)
	{
		BoundsRect bounds = new BoundsRect();
		foreach (RectTransform child in item.ChildrenContainer)
		{
			bounds.Add(child.GetBoundsIn(target));
		}

		bounds.Add(item.RectTransform.GetBoundsIn(target));
		
		return bounds.ToRect();
	}
}
}
