/*
 * Runs the floating preview window of the workspace. Awake finds the header, resizer, drag helper,
 * states component and capture camera and subscribes to their events. SetDirty makes the next
 * Update refresh the preview from the selected artboard. Size, scale and screen changes end with
 * the drag helper re-clamping the position. Recording goes through full screen: StartCapture
 * requests it and the camera starts once the full-screen change arrives.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization.Bindings;
using Assets.Brabedex.Scripts.Transformations;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.Constants;
using Brabedex.Scripts.Video;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Preview
{
	public class PreviewPanel : PreviewPanelBase
	{
		/// <summary>
		/// Added before flooring, so a scaled size such as 719.999 becomes 720 rather than 719.
		/// </summary>
		private const float VideoResolutionDelta = 0.01f;
		private NatCorderCapture _captureCamera;
		/// <summary>
		/// _firstRefresh starts on, so only the first Refresh places the panel.
		/// _shouldStartRecording holds a capture request until full screen is reached, and each
		/// flag is consumed with Use.
		/// </summary>
		private readonly Flag _firstRefresh = new Flag(true);
		private readonly Flag _isDirty = new Flag();
		private bool _isScrollEnabled = true;
		private readonly Flag _shouldStartRecording = new Flag();

		public Button CloseButton { get; private set; }
		public Workspace Workspace { get; private set; }
		private PreviewCursorView _cursor;
		private PreviewCursorChanger _cursorChanger;
		private PreviewDragAndDropper _dragAndDropper;
		public PreviewHeader Header { get; private set; }
		public PreviewPanelStates States { get; private set; }
		private PreviewResizer _resizer;
		private CanvasGroup _resizerGroup;

		public event Action<PreviewPanelBase> CloseEvent;

		private Image _background;
		private Sprite _backgroundTransparentSprite;
		private Color _backgroundColor;

		public static readonly Color TransparentColor = Assets.Telriren.UnityUtils.UnityExtensions.ColorExtensions.Change(Color.white, alpha: 0);

		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				// A zero alpha shows the image's original sprite tinted white. Any other color
				// removes the sprite and fills the image with the color. Syncing the header button
				// raises no event, so this does not loop.
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					bool isTransparent = value.a == 0;
					_background.color = isTransparent ? Color.white : value;
					_background.sprite = isTransparent ? _backgroundTransparentSprite : null;
					if (Header.ColorButton != null)
					{
						Header.ColorButton.SelectedColor = value;
					}
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			Workspace = this.GetComponentInSibling<Workspace>(false);
			_resizer = GetComponentInChildren<PreviewResizer>();
			_resizer.TransformEvent += OnResize;
			_resizer.TransformEnd += OnResizeEnd;
			_resizerGroup = _resizer.GetComponent<CanvasGroup>();
			_dragAndDropper = GetComponentInChildren<PreviewDragAndDropper>();

			_captureCamera = GetComponentInChildren<NatCorderCapture>(true);
			_captureCamera.IsVisible = true;

			Header = GetComponentInChildren<PreviewHeader>();
			Header.ChangeScaleEvent += OnHeaderChangeScale;
			Header.ChangeScaleEndEvent += v => _dragAndDropper.FixPosition();
			ArtboardSizeDiff = Header.RectTransform.rect.size.Set(0);

			CloseButton = this.GetComponentInChildren<Button>("CloseButton");
			CloseButton.onClick.AddListener(OnCloseButtonClick);


			States = GetComponent<PreviewPanelStates>();
			States.FullScreenChangeEvent += OnFullscreenChange;
			Artboard.TransitionStartEvent += OnTransitionStart;
			Artboard.ResizeEvent += OnArtboardResize;
			Artboard.SetWorkspace(Workspace);

			_cursorChanger = GetComponentInChildren<PreviewCursorChanger>(true);
			_cursor = GetComponentInChildren<PreviewCursorView>(true);
			ScreenManager.Instance.ScreenResizeEvent += OnScreenResize;
			_captureCamera.FileRenderedEvent += OnFileRendered;

			_background = this.GetComponentInChildren<Image>("Background");
			// The sprite placed on the Background image in the scene is kept as the transparent
			// look before BackgroundColor can clear it.
			_backgroundTransparentSprite = _background.sprite;
		}

		protected override void Start()
		{
			base.Start();
			Vector2 screenSize = RectTransform.ScreenSize();
			_resizer.MaxSize = screenSize - new Vector2(0, TopMargin);
			RefreshHeader();
			// Subscribed in Start, after every Awake has run, because Header.ColorButton is
			// assigned in the header's own Awake.
			Header.ColorButton.ColorChangedEvent += c => BackgroundColor = c;
			// _backgroundColor starts as default (0,0,0,0), which differs from TransparentColor
			// (1,1,1,0), so this assignment does apply the transparent look.
			BackgroundColor = TransparentColor;
		}

		public float TopMargin
		{
			get { return Workspace.TopPanel.RectTransform.rect.height; }
		}

		public PreviewCursorType CursorType
		{
			set
			{
				_cursor.CursorType = value;
				_cursorChanger.CursorType = value;
			}
		}

		/// <summary>
		/// Example: a 3000x1500 artboard with a maximum of 1920 is scaled by 0.64 to 1920x960, then
		/// 0.01 is added to each axis and the result is floored.
		/// </summary>
		public Vector2 VideoResolution
		{
			get
			{
				Vector2 resolution = ArtboardSize;
				if (resolution.MaxXY() > BrabedexData.Instance.MaxVideoResolution)
				{
					resolution = resolution * (BrabedexData.Instance.MaxVideoResolution / resolution.MaxXY());
				}
				resolution = (resolution + new Vector2(VideoResolutionDelta, VideoResolutionDelta)).Floor();
				return resolution;
			}
		}

		public override bool IsAutoTransitionPlayable
		{
			// Auto transitions play while the mouse is over the panel or a capture is running, and
			// never while a workspace dialog is open.
			get { return (RectTransform.ContainsCurrentMousePoint() || (_captureCamera?.IsCapturing ?? false)) && !Workspace.Dialogs.IsVisible; }
		}

		public override bool IsScrollEnabled
		{
			get { return _isScrollEnabled; }
		}

		public bool IsResizerInteractable
		{
			get { return _resizerGroup.interactable; }
			set
			{
				_resizerGroup.interactable = value;
				_resizerGroup.blocksRaycasts = value;
			}
		}

		public void SetDirty()
		{
			_isDirty.SetOn();
		}

		public void Update()
		{
			// Scrolling that was turned off by applied bindings comes back as soon as the pointer
			// is over the panel.
			if (!_isScrollEnabled && RectTransform.ContainsCurrentMousePoint())
			{
				_isScrollEnabled = true;
			}

			if (_isDirty.Use())
			{
				Refresh();
			}

			// In full screen, the record key goes through the same compatibility check as the
			// capture button.
			if (States.IsFullScreen && ControlsConstants.ToggleRecord.IsDown)
			{
				Header.TrySwitchCapture();
			}
		}

		public void Refresh()
		{
			if (Workspace.SelectedArtboard != null && Workspace.SelectedArtboard.IsAlive)
			{
				Refresh(Workspace.SelectedArtboard);
			}
		}

		public void DisableScroll()
		{
			_isScrollEnabled = false;
		}

		public void ReloadTransitions()
		{
			Artboard.Transitions.Reload(Workspace.SelectedArtboard.Transitions);
		}

		protected override void Refresh(Artboard selectedArtboard)
		{
			if (!DebugConstants.IsPreviewEnabled)
			{
				return;
			}

			// Clears the dirty flag, so a direct call is not followed by a second refresh in
			// Update.
			_isDirty.Use();

			base.Refresh(selectedArtboard);

			if (_firstRefresh.Use())
			{
				// On the first refresh the panel is moved to x = screen width and then clamped
				// back, which leaves it at the right edge.
				RectTransform.SetLocalPosition(ScreenManager.Size.x);
				_dragAndDropper.FixPosition();
			}

			// While bindings are being edited, the refreshed preview is scrolled to the edited
			// item's current axis and offset.
			if (Workspace.IsEditingBindings)
			{
				Axis axis = Workspace.Bindings.CurrentAxis;
				ApplyBindings(Workspace.Bindings.CurrentItem, axis, (int) Workspace.Bindings.ScrollOffset);
			}
		}

		private void OnCloseButtonClick()
		{
			States.IsVisible = false;
			_captureCamera.StopCapture();
			Header.CaptureButton.IsCapturing = false;
			CloseEvent.Dispatch(this);
		}

		public void RefreshBindings(Item item, Axis axis, int scrollValue)
		{
			// The preview holds its own copies of the items, and the matching copy is found by
			// ItemName.
			Item previewItem = (Item)Artboard.GetByName(item.ItemName);
			CopyBindings(item, previewItem, axis, scrollValue);
		}

		private void CopyBindings(Item item, Item previewItem, Axis axis, int scrollValue)
		{
			if (item == null)
			{
				throw new NullReferenceException("item is null");
			}
			if (previewItem == null)
			{
				throw new NullReferenceException("previewItem is null");
			}
			if (Workspace == null)
			{
				throw new NullReferenceException("Workspace is null");
			}
			// Bindings are copied by serializing the source item's set and deserializing it
			// against the preview item. The preview's old set is moved back to scroll position 0
			// first, and the new set is applied at scrollValue once installed.
			ItemBindingsData dataBindings = new ItemBindingsData(item.GetBindings(axis));
			previewItem.GetBindings(axis).ApplyScrollPositon(0);
			var bindings = dataBindings.Deserialize(Workspace.Current, previewItem);
			previewItem.SetBindings(bindings, axis);
			bindings.ApplyScrollPositon(scrollValue);
		}

		private void OnResize(TransformationRect transformationRect)
		{
		}

		private void OnResizeEnd(TransformationRect obj)
		{
			_dragAndDropper.FixPosition();
		}

		private void OnHeaderChangeScale(float value)
		{
			SetArtboardScale(value);
		}

		protected override void SetArtboardScale(float value)
		{
			base.SetArtboardScale(value);
			_resizer.FixSize();
		}

		public void ResetSize(Vector2 artboardSize)
		{
			RectTransform.SetSize(artboardSize + Header.RectTransform.rect.size);
			ArtboardScale = 1f;
			ResizeAndAdjustArtboard(artboardSize);
		}

		public override void ResizeAndAdjustArtboard(Vector2 artboardSize)
		{
			base.ResizeAndAdjustArtboard(artboardSize);
			if (States.CurrentState != PreviewState.FullScreen)
			{
				_dragAndDropper.FixPosition();
			}
		}

		private void OnScreenResize()
		{
			if (Workspace.Current != null)
			{
				ResizeAndAdjustArtboard(Workspace.Current.Properties.ArtboardSize);
			}
		}

		protected override void CalculateMaxArtboardScale()
		{
			base.CalculateMaxArtboardScale();
			// The preview never scales the artboard above 100%, and the header stepper gets the
			// same cap.
			MaxArtboardScale = MaxArtboardScale.Min(1f);
			Header.MaxArtboardScale = MaxArtboardScale;
		}

		protected override void OnArtboardChange()
		{
			base.OnArtboardChange();
			RefreshHeader();
		}

		private void OnArtboardResize()
		{
			ArtboardSize = Artboard.SignedSize;
			CalculateMaxArtboardScale();
			AdjustArtboardSize();
		}

		private void RefreshHeader()
		{
			Header.ArtboardScale = ArtboardScale;
		}

		private void OnTransitionStart(ArtboardTransitionBase transition)
		{
			// Outside binding editing, a transition played in the preview also selects its target
			// artboard in the workspace.
			if (!Workspace.IsEditingBindings && transition.Target != null)
			{
				Workspace.SilentSelectArtboard(transition.Target.ItemName);
			}
		}

		public void ApplyBindings(Rectangle bindingsSource, Axis axis, int offset)
		{
			// If the preview shows a different artboard than the workspace selection, it is
			// refreshed first so the item can be found by name.
			if (Workspace.SelectedArtboard.ItemName != Artboard.ItemName)
			{
				Refresh();
			}

			ApplyItemBindings(bindingsSource, axis, offset);
		}

		private void ApplyItemBindings(Rectangle bindingsSource, Axis axis, int offset)
		{
			Rectangle item = Artboard.GetByName(bindingsSource.ItemName) as Rectangle;
			if (item != null)
			{
				item.Scroller.SetScroll(axis, offset);
				DoApplyItemBindings(axis, offset, item);
			}
		}

		private void DoApplyItemBindings(Axis axis, int offset, Rectangle item)
		{
			item.GetBindings(axis).ApplyScrollPositon(offset);
			// Applying bindings turns scrolling off until the pointer is next over the panel (see
			// Update).
			DisableScroll();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Unsubscribes only while the ScreenManager singleton is initialized, so teardown does
			// not reach for Instance otherwise.
			if (ScreenManager.IsInitialized)
			{
				ScreenManager.Instance.ScreenResizeEvent -= OnScreenResize;
			}
		}

		public void StartCapture()
		{
			// The request is stored first. Outside full screen, the state change raises
			// FullScreenChangeEvent and OnFullscreenChange starts recording. Already in full
			// screen, the flag is consumed here so a later full-screen change cannot start a
			// second recording.
			_shouldStartRecording.SetOn();
			CloseButton.interactable = false;
			Header.IsCapturing = true;
			if (States.CurrentState == PreviewState.FullScreen)
			{
				_shouldStartRecording.Use();
				StartRecording();
			}
			else
			{
				States.CurrentState = PreviewState.FullScreen;
			}
		}

		private void OnFullscreenChange(bool isFullscreen)
		{
			if (isFullscreen && _shouldStartRecording.Use())
			{
				StartRecording();
			}
		}

		private void StartRecording()
		{
			Vector2 resolution = VideoResolution;
			_captureCamera.StartCapture(ArtboardSize, resolution, ArtboardScale, Artboard.RectTransform);
			_cursor.IsRecording = true;
		}

		public void StopCapture()
		{
			Header.IsCapturing = false;
			Header.CaptureButton.IsCapturing = false;
			CloseButton.interactable = true;
			Header.IsCapturing = false;
			_captureCamera.StopCapture();
			_cursor.IsRecording = false;
		}

		private void OnApplicationFocus(bool hasFocus)
		{
			if (!hasFocus && _captureCamera.IsCapturing)
			{
				StopCapture();
			}
		}

		private async void OnFileRendered(string file)
		{
			Workspace.Dialogs.ExportVideo.Show(file, link: true);
		}

		public void AdjustProportions()
		{
			// Example: a 400x300 artboard at scale 0.5 gives 200x150. With a resizer minimum width
			// of 300 it is scaled by 1.5 to 300x225, keeping the aspect ratio. The height check
			// subtracts the header height from the minimum.
			Vector2 newSize = ArtboardSize * ArtboardScale;
			if (newSize.x < _resizer.MinSize.Value.x)
			{
				newSize *= _resizer.MinSize.Value.x / newSize.x;
			}

			if (newSize.y < _resizer.MinSize.Value.y - Header.RectTransform.rect.height)
			{
				newSize *= (_resizer.MinSize.Value.y - Header.RectTransform.rect.height) / newSize.y;
			}

			Vector2 headerSize = Header.RectTransform.rect.size.Set(0);
			Vector2 resultingSize = newSize + headerSize; 

			// The size changes inside the KeepGlobalCornerPosition block, and the drag helper then
			// re-clamps the panel.
			using (new Assets.Telriren.UnityUtils.UnityUtils.KeepGlobalCornerPosition(RectTransform))
			{
				RectTransform.SetSizeWithCurrentAnchors(resultingSize);
			}

			_dragAndDropper.FixPosition();
		}

		private async void OnApplicationQuit()
		{
			// Quitting from full screen is cancelled and the panel returns to window mode. One
			// frame later, the workspace's own quit handling runs.
			if (States.CurrentState == PreviewState.FullScreen)
			{
				Application.CancelQuit();
				States.CurrentState = PreviewState.Window;
				await NextFrame();
				Workspace.OnApplicationWantsToQuit();
			}
		}

		public void SetDimensions(Vector2 position, Vector2 size)
		{
			RectTransform.localPosition = position;
			RectTransform.SetSizeWithCurrentAnchors(size);
			_dragAndDropper.FixPosition();
			_resizer.FixSize();
		}
	}
}
