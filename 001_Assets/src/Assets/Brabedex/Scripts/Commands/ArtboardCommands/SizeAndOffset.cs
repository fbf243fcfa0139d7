/*
 * Immutable pair of a size and a children offset. The size-only constructor leaves the offset at
 * zero, and the item constructor copies the item's signed size.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public class SizeAndOffset
	{
		public readonly Vector2 Size;
		public readonly Vector2 ChildrenOffset;

		public SizeAndOffset(Vector2 size)
		{
			Size = size;
		}

		public SizeAndOffset(Vector2 size, Vector2 childrenOffset)
		{
			Size = size;
			ChildrenOffset = childrenOffset;
		}

		public SizeAndOffset(ItemBase item)
		{
			Size = item.SignedSize;
			ChildrenOffset = item.ChildrenOffset;
		}
	}
}
