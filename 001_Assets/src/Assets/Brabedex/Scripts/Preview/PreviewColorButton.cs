/*
 * A button that cycles the preview background through black, white and transparent, tinting its
 * child "Icon" image with the chosen color and raising ColorChangedEvent on each click. Setting
 * SelectedColor from outside updates only the index and the icon, without raising the event.
 */
using System;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Preview
{
	public class PreviewColorButton : RectTransformBehaviour
	{
		private static readonly Color[] IconColors =
		{
			Color.black, Color.white, PreviewPanel.TransparentColor
		};

		private Button _button;
		private int _colorIndex;
		private SVGImage _icon;

		public Color SelectedColor
		{
			get { return IconColors[_colorIndex]; }
			set { SetColorIndex(IconColors.IndexOf(value)); }
		}

		public event Action<Color> ColorChangedEvent;

		private void SetColorIndex(int value)
		{
			_colorIndex = value;
			_icon.color = SelectedColor;
		}

		protected override void Awake()
		{
			base.Awake();
			_button = GetComponent<Button>();
			_icon = this.GetComponentInChildren<SVGImage>("Icon");
			_button.onClick.AddListener(OnClick);

			SelectedColor = PreviewPanel.TransparentColor;
		}

		private void OnClick()
		{
			// Wraps around: from transparent at index 2, the next click gives (2 + 1) % 3 = 0,
			// which is black.
			SetColorIndex((_colorIndex + 1) % IconColors.Length);
			ColorChangedEvent.Dispatch(SelectedColor);
		}
	}
}
