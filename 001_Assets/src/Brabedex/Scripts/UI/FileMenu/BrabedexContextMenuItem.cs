/*
 * Binds a ContextMenuItemData to a ContextMenuItem found among its children and keeps that data so
 * it can be applied again.
 */
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls;
using Brabedex.Scripts.UI.ContextMenu;

namespace Brabedex.Scripts.UI.FileMenu
{
	public class BrabedexContextMenuItem : RectTransformBehaviour, IDataComponent<ContextMenuItemData>
	{
		private ContextMenuItem _item;
		private ContextMenuItemData _data;

		protected override void Awake()
		{
			base.Awake();
			_item = GetComponentInChildren<ContextMenuItem>();
		}

		public ContextMenuItemData Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
				// The child is found only in Awake, so data set before then is only stored here.
				if (_item != null)
					_item.Data = value;
				FileItemData itemData = (FileItemData) _data.Data;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Pushes the stored data to the child again each time the object is enabled.
			if (Data != null)
			{
				_item.Data = Data;
			}
		}
	}
}
