/*
 * Wires the preview header's controls to the preview panel: the scale stepper's changes are
 * re-raised as scale events, the full-screen toggle and zoom button drive the panel, and the
 * capture button starts or stops recording. The panel pushes its state back through the write-only
 * properties, and a guard keeps those pushes from echoing back as user actions.
 */
using Assets.Brabedex.Scripts.UI.Controls;
using Brabedex.Scripts.Video;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityUtils.UnityExtensions;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Preview
{
	public class PreviewHeader : RectTransformBehaviour
	{
		private NumericStepper _percentsStepper;
		private PreviewPanel _preview;
		private CanvasGroup _scaleGroup;
		private PreviewCursorSwitcher _cursorSwitcher;
		private Button _zoomButton;
		/// <summary>
		/// True only while IsFullscreen's setter changes the toggle, so OnFullScreenChange can tell
		/// a programmatic change from a click.
		/// </summary>
		private bool _settingFullscreen;
		public Toggle FullScreenButton { get; private set; }
		public CaptureButton CaptureButton { get; private set; }
		public PreviewColorButton ColorButton { get; private set; }

		public event Action<float> ChangeScaleEvent;
		public event Action<float> ChangeScaleEndEvent;

		protected override void Awake()
		{
			base.Awake();
			_percentsStepper = GetComponentInChildren<NumericStepper>();

			// Both handlers ignore their argument and forward the stepper's current value, read
			// through Value.Value.
			_percentsStepper.ValueChangeEvent += n => ChangeScaleEvent.Dispatch(_percentsStepper.Value.Value);
			_percentsStepper.ValueChangeEndEvent += n => ChangeScaleEndEvent.Dispatch(_percentsStepper.Value.Value);

			_scaleGroup = _percentsStepper.GetComponent<CanvasGroup>();
			_preview = GetComponentInParent<PreviewPanel>();

			FullScreenButton = this.GetComponentInChildren<Toggle>("FullScreenButton");
			FullScreenButton.onValueChanged.AddListener(OnFullScreenChange);

			CaptureButton = this.GetComponentInChildren<CaptureButton>("CaptureButton");
			_cursorSwitcher = GetComponentInChildren<PreviewCursorSwitcher>();
			_zoomButton = this.GetComponentInChildren<Button>("ZoomButton");
			_zoomButton.onClick.AddListener(OnZoomClick);
			ColorButton = GetComponentInChildren<PreviewColorButton>();
		}

		private void OnZoomClick()
		{
			_preview.AdjustProportions();
		}

		protected override void Start()
		{
			base.Start();
			CaptureButton.Button.onClick.AddListener(OnCaptureClick);
		}

		public bool IsCapturing
		{
			// The full-screen toggle is locked while capturing, so this toggle cannot switch the
			// panel out of full screen during a recording.
			set { FullScreenButton.interactable = !value; }
		}

		public bool IsFullscreen
		{
			get { return FullScreenButton.isOn; }
			set
			{
				_settingFullscreen = true;
				FullScreenButton.isOn = value;
				_zoomButton.interactable = !value;
				_settingFullscreen = false;
			}
		}

		public bool IsScaleInteractable
		{
			get { return _scaleGroup.interactable; }
			set { _scaleGroup.interactable = value; }
		}

		private void OnFullScreenChange(bool value)
		{
			if (!_settingFullscreen)
			{
				_preview.States.CurrentState = value ? PreviewState.FullScreen : PreviewState.Window;
			}
		}

		public float ArtboardScale
		{
			set { _percentsStepper.Value = value; }
		}

		public float MaxArtboardScale
		{
			set { _percentsStepper.Max = value; }
		}

		private void OnCursorTypeChange(ButtonComboBox obj)
		{
		}

		private void OnCaptureClick()
		{
			TrySwitchCapture();
		}

		public void TrySwitchCapture()
		{
			// Item1 tells whether video capture can run on this system, and Item2 holds the
			// message to show when it cannot. On failure the capture button is reset to off.
			Tuple<bool, string> isCompatible = VideoFileUtil.IsSystemCompatible();
			if (!isCompatible.Item1)
			{
				_preview.Workspace.Dialogs.ErrorDialog.Show(isCompatible.Item2);
				CaptureButton.IsCapturing = false;
			}
			else
			{
				SwitchCaptureMode();
			}
		}

		private void SwitchCaptureMode()
		{
			// The button's own state decides the direction. When starting, the panel is told first
			// and the button is marked afterwards.
			if (CaptureButton.IsCapturing)
			{
				CaptureButton.IsCapturing = false;
				_preview.StopCapture();
			}
			else
			{
				_preview.StartCapture();
				CaptureButton.IsCapturing = true;
			}
		}
	}
}
