/*
 * Describes a place in the item tree: a parent, an optional child to insert before, and an
 * optional local position that AddToParent applies after inserting.
 */
using System.Diagnostics;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.CopyPaste
{
	/// <summary>
	/// InsertBefore must be direct child of Parent
	/// InsertBefore can be null
	/// </summary>
	public class InsertPosition
	{
		public readonly ItemBase InsertBefore;
		public readonly ItemBase Parent;
		public readonly Vector2? LocalPosition;

		/// <summary>
		/// Captures where an item currently sits, using its next sibling that is not selected and,
		/// when no position is given, the item's own LocalPosition.
		/// </summary>
		public static InsertPosition GetCurrent(ItemBase item, Vector2? localPosition = null)
		{
			return new InsertPosition(item.Parent, item.NextNotSelectedSibling(), localPosition ?? item.LocalPosition);
		}

		public InsertPosition(ItemBase parent)
		{
			Parent = parent;
			InsertBefore = null;
		}

		public InsertPosition(ItemBase parent, ItemBase insertBefore, Vector2? localPosition = null)
		{
			InsertBefore = insertBefore;
			Parent = parent;
			LocalPosition = localPosition;
		}

		/// <summary>
		/// Compiled in only when DEBUG is defined; it checks the rule that InsertBefore must be a
		/// child of Parent.
		/// </summary>
		[Conditional("DEBUG")]
		private static void ThrowIfInvalid(ItemBase parent, ItemBase insertBefore)
		{
			if (insertBefore != null && !parent.Node.Children.Contains(insertBefore.Node))
				throw new System.Exception($"{insertBefore.ItemName} is not child of a {parent.ItemName}");
		}

		/// <summary>
		/// When InsertBefore is null, the index is the end of the list, e.g. 3 for a parent with
		/// three children.
		/// </summary>
		public int InsertIndex => InsertBefore?.Index ?? Parent.ChildrenCount;

		public void AddToParent(ItemBase item)
		{
			Parent.AddChildBefore(item, InsertBefore);
			// The item keeps its existing position unless one was given.
			if (LocalPosition != null)
				item.LocalPosition = LocalPosition.Value;
		}
	}
}
