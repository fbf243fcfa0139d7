/*
 * Helpers for deciding whether two clipboard images are identical and for choosing the item a new
 * item goes before.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.CopyPaste
{
	public static class CopyPasteUtil
	{
		/// <summary>
		/// Images that are not Bitmap count as null, so two such images compare equal. Sizes must
		/// match, then every pixel is compared with GetPixel, e.g. 10,000 calls for 100x100.
		/// </summary>
		public static bool IsEqual(System.Drawing.Image a, System.Drawing.Image b)
		{
			var firstBitmap = a as System.Drawing.Bitmap;
			var secondBitmap = b as System.Drawing.Bitmap;

			if (firstBitmap == null && secondBitmap == null)
				return true;
			if (firstBitmap == null || secondBitmap == null)
				return false;
			if (firstBitmap.Size != secondBitmap.Size)
				return false;

			for (int i = 0; i < firstBitmap.Width; i++)
			{
				for (int j = 0; j < firstBitmap.Height; j++)
				{
					if (firstBitmap.GetPixel(i, j) != secondBitmap.GetPixel(i, j))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns null when addAfter is the last child, which callers treat as append.
		/// </summary>
		public static ItemBase GetAddBefore(ItemBase addAfter)
		{
			return addAfter.NextSibling;
		}
	}
}
