/*
 * Color property editor built around the workspace's shared color picker popup. Clicking the
 * swatch opens the picker at the swatch's position and starts an edit. While the edit lasts,
 * picker and pipette changes update both the swatch and the property. Update ends the edit on a
 * mouse press outside the picker or on the confirm or cancel key, committing and hiding the
 * picker. The picker is fetched lazily, its listeners are attached once, and OnDestroy detaches
 * them.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Brabedex.Scripts.UI.ColorPicker;
using Brabedex.Scripts.UI.Layers;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties
{
	public class ColorPropertyView : EditorPropertyBase
	{
		public Image ClickArea {
			get { return _image; }
		}

		private bool IsColorPickerVisible {
			get { return _colorPicker.gameObject.activeSelf; }
			// The setter mirrors visibility onto the selectable's pressed state. It also makes
			// sure the picker is hooked up before use, since it can run before Start.
			set {
				if (_selectable != null) {
					_selectable.IsPressed = value;
				}
				InitializeColorPicker();
				_colorPicker.gameObject.SetActive(value);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_imageDispatcher = this.GetComponentInChildren<PointerEventsDispatcher>("Image", true);
			_image = _imageDispatcher.GetComponent<Image>();
			_selectable = GetComponent<SelectableWithIcon>();
			_imageDispatcher.OnPointerClickEvent += OnImageClick;
			_root = GetComponentInParent<Root>();
		}

		protected override void Start()
		{
			base.Start();
			InitializeColorPicker();
		}

		private void InitializeColorPicker()
		{
			// The null check limits setup to one pass, so Start and the visibility setter never
			// attach the listeners twice.
			if (_colorPicker == null) {
				Root root = GetComponentInParent<Root>();
				_colorPicker = root.Workspace.Popups.ColorPicker;
				_colorPicker.OnChange.AddListener(OnColorPickerChange);
				_pipette = _colorPicker.GetComponent<ColorPickerPipette>();
				_pipette.ColorChangeEvent += OnPipetteChange;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			if (_colorPicker != null) {
				_colorPicker.OnChange.RemoveListener(OnColorPickerChange);
			}
			if (_pipette != null) {
				_pipette.ColorChangeEvent -= OnPipetteChange;
			}
		}

		public void Update()
		{
			// No edit ends while the root reports the UI as blocked.
			if (_isEditing && !_root.IsUIBlocked) {
				if ((InputUtil.AnyMouseButtonDown() && UIUtil.RaycastMousePointer(_colorPicker.gameObject) == false) ||
					ControlsConstants.YesKey.IsPressed() || ControlsConstants.CancelKey.IsPressed()) {
					EndEdit();
				}
			}
		}

		private void EndEdit()
		{
			// The edit flag makes repeated calls harmless; the command is committed before the
			// picker hides and the flag resets.
			if (_isEditing) {
				CommitCommand();
				IsColorPickerVisible = false;
				_isEditing = false;
			}
		}

		public override void OnHide()
		{
			base.OnHide();
			EndEdit();
		}

		public override void Refresh()
		{
			base.Refresh();
			// A refresh hides the picker but leaves the edit flag unchanged.
			IsColorPickerVisible = false;
		}

		private void OnColorPickerChange(Color32 color)
		{
			// The event argument is ignored and the color is read back from the picker itself.
			TryChangeColor(_colorPicker.Color32);
		}
		
		private void TryChangeColor(Color32 color)
		{
			// The picker is shared, so a change is taken only while the picker and this view are
			// active and this view has an open edit.
			if (_colorPicker.gameObject.activeInHierarchy && _isEditing && gameObject.activeInHierarchy) {
				_image.color = color;
				ChangeValue((SerializableColor) color, false);
			}
		}

		private void OnPipetteChange(Color color)
		{
			TryChangeColor(color);
		}

		private void OnImageClick(PointerEventData obj)
		{
			if (!gameObject.IsInteractable()) {
				return;
			}
			_isEditing = true;
			_colorPicker.transform.position = _image.rectTransform.position;
			IsColorPickerVisible = true;
			// The picker color is set through CallLater rather than immediately after the picker
			// is shown.
			CallLater(RefreshColor);
		}
		
		private void RefreshColor()
		{
			if (Value != null) {
				_colorPicker.Color32 = (SerializableColor) Value;
			}
		}
		
		protected override void OnItemValueChanged()
		{
			if (Value == null) {
				return;
			}
			// While the picker is open its color is left alone, so an item update does not
			// override the color being picked; the swatch always takes the new value.
			if (!IsColorPickerVisible) {
				if (!_colorPicker.Color32.Equals(((SerializableColor) Value))) {
					_colorPicker.Color32 = (SerializableColor) Value;
				}
			}
			_image.color = (SerializableColor) Value;
		}

		private ColorPicker _colorPicker;
		private ColorPickerPipette _pipette;
		private PointerEventsDispatcher _imageDispatcher;

		private Image _image;
		private SerializableColor _initialColor;
		private bool _isEditing;
		private SelectableWithIcon _selectable;
		private Root _root;
	}
}
