/*
 * Turns a library asset dragged out of the assets view into a new rectangle carrying that asset's
 * media.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Library.List;

namespace Assets.Brabedex.Scripts.Library
{
	public class AssetDragSupport : ItemDragSupport<Rectangle>
	{
		private AssetsViewComponent _assetsItem;

		protected override Workspace Workspace => _assetsItem.Assets.Workspace;

		private void Awake()
		{
			_assetsItem = GetComponent<AssetsViewComponent>();
		}

		protected override Rectangle InstantiateItem()
		{
			var item = Rectangle.Instantiate(Workspace, null);

			var media = _assetsItem.Node.Resource().CreateItemMedia(item);
			item.SetMedia(media);

			// OnImport runs only after the media has been attached to the item.
			media.OnImport();

			return item;
		}
	}
}
