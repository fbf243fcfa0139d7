/*
 * Edits a FontStyle property with bold and italic toggles. A toggle change builds the style from
 * both toggles and writes it. Incoming values set each toggle from its flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Properties
{
	public class FontStylePropertyView : EditorPropertyBase
	{
		private Toggle _boldToggle;
		private Toggle _italicToggle;

		protected override void Awake()
		{
			base.Awake();
			_boldToggle = this.GetComponentInChildren<Toggle>("BoldToggle", true);
			_italicToggle = this.GetComponentInChildren<Toggle>("ItalicToggle", true);

			_boldToggle.onValueChanged.AddListener(OnToggleChanged);
			_italicToggle.onValueChanged.AddListener(OnToggleChanged);
		}

		protected override Text GetLabel()
		{
			// This editor has no label.
			return null;
		}

		private void OnToggleChanged(bool arg0)
		{
			// Setting isOn in OnItemValueChanged fires this callback too, so the flag stops the
			// value from being written back.
			if (IsChangingValue)
			{
				return;
			}

			// With both toggles on, the result is Bold | Italic, which equals BoldAndItalic.
			FontStyle style  = FontStyle.Normal;
			if (_boldToggle.isOn)
			{
				style |= FontStyle.Bold;
			}
			if (_italicToggle.isOn)
			{
				style |= FontStyle.Italic;
			}
			ChangeValue(style);
		}

		protected override void OnItemValueChanged()
		{
			FontStyle? style = (FontStyle?)Value;
			// A null value turns both toggles off.
			_boldToggle.isOn = style.HasValue && style.Value.HasFlag(FontStyle.Bold);
			_italicToggle.isOn = style.HasValue && style.Value.HasFlag(FontStyle.Italic);
		}
	}
}
