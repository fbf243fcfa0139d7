/*
 * Combo box editor for choosing which artboard a symbol instance shows. Refresh enables it only
 * when every edited item is a symbol with the same symbol data; it then fills entry 0 with the
 * no-change message, followed by that symbol's artboard names, and selects entry 0. Combo index
 * and value are offset by one: index 0 maps to an empty ArtboardReference and index n to artboard
 * n - 1. Picking an entry writes through ChangeValue, and item value changes move the combo back
 * to the matching entry.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UIWidgets;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Properties
{
	public class SelectedArtboardPropertyView : EditorPropertyBase
	{
		private bool _isEnabled;
		private SymbolItem _item;

		public ButtonComboBox ArtboardComboBox { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			ArtboardComboBox = GetComponentInChildren<ButtonComboBox>(true);
			ArtboardComboBox.SelectedItemChangeEvent += OnComboBoxChange;
		}

		private ArtboardReference ArtboardReference => (ArtboardReference) Value;

		private int ComboBoxIndex
		{
			// A reference whose artboard is not alive shows as entry 0; artboard index 2 shows as
			// entry 3.
			get { return ArtboardReference.IsAlive ? ArtboardReference.Artboard.Index + 1 : 0; }
		}

		private ArtboardReference ComboBoxIndexToValue(int index)
		{
			if (index == 0)
				return new ArtboardReference();
			return new ArtboardReference(_item.SymbolData.GetSymbol().GetArtboard(index - 1));
		}

		public override void Refresh()
		{
			base.Refresh();
			RefreshEnabled();
			ArtboardComboBox.Interactable = _isEnabled;
			if (_isEnabled)
			{
				var artboardNames = new List<string>();
				artboardNames.Add(Messages.DontChangeArtboard);
				artboardNames.AddRange(_item.SymbolData.ArtboardNames);
				ArtboardComboBox.DataSource = new ObservableList<string>(artboardNames);
				ArtboardComboBox.SelectedIndex = 0;
			}
			else
				ArtboardComboBox.SetText(string.Empty);
		}

		private void RefreshEnabled()
		{
			if (PropertiesView.Items.TrueForAll(i => i.ItemType == ItemType.Symbol))
			{
				var firstItem = (SymbolItem)PropertiesView.Items.First();
				// Symbol data is compared with ==, so only items sharing one symbol data instance
				// enable the combo and its single list of artboards.
				_isEnabled = PropertiesView.Items.TrueForAll(i => ((SymbolItem)i).SymbolData == firstItem.SymbolData);
				if (_isEnabled)
					_item = firstItem;
			}
			else
			{
				_isEnabled = false;
				_item = null;
			}
		}

		private void OnComboBoxChange(ButtonComboBox obj)
		{
			// A negative index means no entry is selected, so no value is written.
			if (ArtboardComboBox.SelectedIndex < 0)
				return;
			ChangeValue(ComboBoxIndexToValue(ArtboardComboBox.SelectedIndex));
		}

		protected override void OnItemValueChanged()
		{
			UpdateComboBox();
		}

		private void UpdateComboBox()
		{
			// A null Value blanks the combo text instead of selecting an entry.
			if (Value == null)
				ArtboardComboBox.SetText(string.Empty);
			else
				ArtboardComboBox.SelectedIndex = ComboBoxIndex;
		}
	}
}
