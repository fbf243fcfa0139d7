/*
 * Holds two insert positions, one for artboards and one for all other items; Get chooses between
 * them by checking whether the data is ArtboardData.
 */
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.CopyPaste
{
	public class InsertData
	{
		public readonly InsertPosition Item;
		public readonly InsertPosition Artboard;

		public InsertData(InsertPosition item, InsertPosition artboard)
		{
			Item = item;
			Artboard = artboard;
		}

		public InsertPosition Get(ISerializedItemData data)
		{
			return data is ArtboardData ? Artboard : Item;
		}
	}
}
