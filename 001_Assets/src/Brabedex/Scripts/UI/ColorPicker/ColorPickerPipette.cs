/*
 * Eyedropper for a UIWidgets color picker. Clicking the pipette button saves the current color,
 * blocks the UI and shows the pipette cursor. After each camera render while picking, the screen
 * pixel under the mouse is read and dispatched as a preview. A main-button press confirms that
 * color. Any other mouse button or the cancel key restores and dispatches the saved color. The
 * render listener is added to the root camera in Start and removed in OnDestroy.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.MouseCursors;
using Brabedex.Scripts.UI.Layers;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Event = UnityEngine.Event;

namespace Brabedex.Scripts.UI.ColorPicker
{
	public class ColorPickerPipette : RectTransformBehaviour
	{
		private readonly MouseButton _button = ControlsConstants.MainButton;
		private Button _pipetteButton;
		private bool _isSelectingColor;
		private global::UIWidgets.ColorPicker _colorPicker;
		private Root _root;
		private Color _oldColor;
		public Action<Color> ColorChangeEvent;
		private static Texture2D _texture;

		private bool IsSelectingColor
		{
			get { return _isSelectingColor; }
			set
			{
				_isSelectingColor = value;
				// The UI block and the cursor are switched together with the flag.
				_root.IsUIBlocked = value;
				Assets.Brabedex.Scripts.MouseCursors.Cursors.Current = value ? Assets.Brabedex.Scripts.MouseCursors.Cursors.Pipette : null;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_pipetteButton = this.GetComponentInChildren<Button>("PipetteButton");
			_colorPicker = GetComponent<global::UIWidgets.ColorPicker>();
			_pipetteButton.onClick.AddListener(OnPipetteClick);
			_root = GetComponentInParent<Root>();
		}

		protected override void Start()
		{
			base.Start();
			// Subscribes in Start, after Awake has found the root.
			_root.Camera.PostRenderEvent += OnPostRender;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_root != null)
			{
				_root.Camera.PostRenderEvent -= OnPostRender;
			}
		}

		private void OnPostRender()
		{
			if (_isSelectingColor)
			{
				// Sampling runs after the camera renders, so ReadPixels reads the finished frame.
				Color color = GetScreenColor(Input.mousePosition);
				ColorChangeEvent.Dispatch(color);
				// The main button is checked first, so a main-button press confirms even though
				// AnyMouseButton would also be true for it.
				if (_button.IsPressed())
				{
					IsSelectingColor = false;
					_colorPicker.Color = color;
				}
				else if (InputUtil.AnyMouseButton() || ControlsConstants.CancelKey.IsPressed())
				{
					_colorPicker.Color = _oldColor;
					IsSelectingColor = false;
					// The saved color is dispatched again so listeners drop the last preview.
					ColorChangeEvent.Dispatch(_oldColor);
				}
			}
		}

		private void OnPipetteClick()
		{
			_oldColor = _colorPicker.Color;
			IsSelectingColor = true;
		}

		public static Color GetScreenColor(Vector2 position)
		{
			Rect rect = Camera.main.pixelRect;
			// The shared texture is recreated only when its size differs from the camera's pixel
			// rect. For example, a 1920x1080 texture is reused until the rect changes.
			if (_texture == null || !_texture.Size().FuzzyEquals(rect.size))
			{
				_texture = new Texture2D((int) rect.width, (int) rect.height, TextureFormat.RGB24, false);
			}
			_texture.ReadPixels(rect, 0, 0, false);
			_texture.Apply(false);
			// Mouse coordinates are truncated: (10.7, 5.2) reads pixel (10,5).
			return _texture.GetPixel((int) position.x, (int) position.y);
		}
	}
}
