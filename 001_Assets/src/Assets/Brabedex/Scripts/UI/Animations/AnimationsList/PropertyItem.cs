/*
 * One row of the animation properties list, loaded from a prefab under Resources. When data is
 * set, the row subscribes to the focus and selection events of the row's source and target item
 * nodes. It mirrors their state into its own IsFocused and IsSelected and colours its texts and
 * background from the list's item colours. Hovering the row sets focus on those nodes. Clicking
 * the row changes the workspace selection.
 */
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityUtils.UI.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using System.Linq;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using UnityEngine.Serialization;
using System.Collections.Generic;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
	[ResourcesPath("Prefabs/UI/Animations/PropertyItem", false)]
	public class PropertyItem : ListViewItem<AnimationPropertyListData>,
		IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerClickHandler
	{
		private Text _propertyName;
		private Text _itemName;
		private AnimationsPanel _panel;
		private AnimationPropertiesListView _list;
		private bool _isFocused;
		private bool _isSelected;
		private Image _background;

		public static PropertyItem Instantiate(Transform transform) => ResourcesSingleton<PropertyItem>.Instantiate(transform);

		/// <summary>
		/// RefreshState runs only when the value actually changes.
		/// </summary>
		public bool IsFocused
		{
			get { return _isFocused; }
			set
			{
				if (_isFocused != value)
				{
					_isFocused = value;
					RefreshState();
				}
			}
		}

		/// <summary>
		/// A change is pushed to the owning list as a select or deselect of this row's Index.
		/// Because of the guard, setting the same value again does not call the list again.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					if (_isSelected)
					{
						((ListViewBase)_list).Select(Index);
					}
					else
					{
						((ListViewBase)_list).Deselect(Index);
					}
					RefreshState();
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_propertyName = transform.GetComponentInChildren<Text>("PropertyName", true);
			_itemName = transform.GetComponentInChildren<Text>("ItemName", true);
			_panel = GetComponentInParent<AnimationsPanel>();
			_list = GetComponentInParent<AnimationPropertiesListView>();
			_background = this.GetComponentInChildren<Image>("Background", true);
		}

		public bool ItemNameVisible
		{
			set { _itemName.gameObject.SetActive(value); }
		}

		/// <summary>
		/// Removes handlers from both item nodes, matching AddDataListeners, so a reused row stops
		/// reacting to the items of its earlier data.
		/// </summary>
		protected override void RemoveDataListeners(AnimationPropertyListData data)
		{
			base.RemoveDataListeners(data);
			RemoveItemListeners(data.SourceItem);
			RemoveItemListeners(data.TargetItem);
		}

		private void RemoveItemListeners(ItemBase item)
		{
			if (item != null)
			{
				item.Node.FocusChangeEvent -= OnFocusChanged;
				item.Node.SelectionChangeEvent -= OnSelectionChange;
			}
		}

		protected override void AddDataListeners(AnimationPropertyListData data)
		{
			base.AddDataListeners(data);
			AddItemListeners(data.SourceItem);
			AddItemListeners(data.TargetItem);
		}

		private void AddItemListeners(ItemBase item)
		{
			if (item != null)
			{
				item.Node.FocusChangeEvent += OnFocusChanged;
				item.Node.SelectionChangeEvent += OnSelectionChange;
			}
		}

		private void OnSelectionChange(ItemNode node)
		{
			RefreshSelection();
		}

		private void RefreshSelection()
		{
			// The row is selected when either of its item nodes is selected; a missing item counts
			// as not selected.
			IsSelected = (Data.TargetItem?.Node.IsSelected ?? false) || (Data.SourceItem?.Node.IsSelected ?? false);
		}

		private void OnFocusChanged(ItemNode obj)
		{
			RefreshFocus();
		}

		private void RefreshFocus()
		{
			IsFocused = (Data.TargetItem?.Node.IsFocused ?? false) || (Data.SourceItem?.Node.IsFocused ?? false);
		}

		private void RefreshState()
		{
			// Item1 of the pair colours both texts and Item2 colours the background.
			var colors = _list.GetItemColors(IsSelected, IsFocused);
			_propertyName.color = colors.Item1;
			_itemName.color = colors.Item1;
			_background.color = colors.Item2;
		}

		protected override void OnDataSet(AnimationPropertyListData data)
		{
			_propertyName.text = data.PropertyDisplayName;
			_itemName.text = data.Label;
			// The item name is shown only on the first row for an item.
			_itemName.gameObject.SetActive(data.IsFirstItem);
			RefreshSelection();
			RefreshFocus();
			// Called directly because the two refreshes above only recolour the row when their
			// value changes, and a reused row may keep its old flags.
			RefreshState();
		}

		public override void OnPointerEnter(PointerEventData eventData)
		{
			base.OnPointerEnter(eventData);
			// Focus is set on the item nodes, not on the row; the row's IsFocused changes only
			// through OnFocusChanged.
			SetFocused(true);
		}

		private void SetFocused(bool value)
		{
			if (Data.SourceItem != null)
			{
				Data.SourceItem.Node.IsFocused = value;
			}
			if (Data.TargetItem != null)
			{
				Data.TargetItem.Node.IsFocused = value;
			}
		}

		public override void OnPointerExit(PointerEventData eventData)
		{
			base.OnPointerExit(eventData);
			SetFocused(false);
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			base.OnPointerClick(eventData);
			// In add-to-selection mode, a row that is already selected first adds any of its items
			// that are not yet selected. Then both items are passed to Select. Otherwise the
			// selection is replaced by the row's items.
			if (_panel.Workspace.Selection.IsAddToSelection)
			{
				if (IsSelected)
				{
					if (Data.SourceItem?.Selectable.IsSelected == false)
					{
						_panel.Workspace.Selection.Select(Data.SourceItem.Selectable);
					}
					if (Data.TargetItem?.Selectable.IsSelected == false)
					{
						_panel.Workspace.Selection.Select(Data.TargetItem.Selectable);
					}
				}
				if (Data.SourceItem != null)
				{
					_panel.Workspace.Selection.Select(Data.SourceItem.Selectable);
				}
				if (Data.TargetItem != null)
				{
					_panel.Workspace.Selection.Select(Data.TargetItem.Selectable);
				}
			}
			else
			{
				var list = new List<ItemBase>();
				if (Data.SourceItem != null)
				{
					list.Add(Data.SourceItem);
				}
				if (Data.TargetItem != null)
				{
					list.Add(Data.TargetItem);
				}
				_panel.Workspace.Selection.SelectItems(list);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
		}
	}
}
