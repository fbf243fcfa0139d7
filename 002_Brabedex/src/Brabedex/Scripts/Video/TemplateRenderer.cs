/*
 * Renders a template's video into a recorded file. RenderTemplate rewinds the player, waits 100
 * frames while paused, then plays and requests a start. The player's started event begins capture
 * once. Each Update while rendering draws the camera through the template's homographies and
 * reports progress. Reaching the loop point stops capture, and the recorder's file event completes
 * the task with the path. Disabling the object or CancelRendering cancels the pending task and
 * stops capture.
 */
using Externals.Brabedex.Common.Scripts;
using Brabedex.Scripts.CameraControl;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.UnityExtensions;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
	public class TemplateRenderer : BehaviourBase
	{
		private const int FramesToWait = 100;
		public TemplateContainer TemplateContainer { get; private set; }
		private NatCorderCapture _capture;
		private Camera _camera;
		private TaskCompletionSource<string> _completion;
		private bool _isRendering;
		private readonly Flag _shouldStartRendering = new Flag(false);
		public event Action<float> ProgressEvent;
		private Vector2 _videoResolution;

		protected virtual RectTransform CaptureObject => TemplateContainer.RectTransform;

		protected override void Awake() {
			base.Awake();
			_capture = this.GetComponent<NatCorderCapture>("CaptureCamera");
			_capture.FileRenderedEvent += OnFileRendered;
			TemplateContainer = GetTemplateContainer();
			_camera = _capture.GetComponent<Camera>();
			// The camera is kept off so it draws only through the explicit render in Update.
			_camera.enabled = false;
		}

		protected virtual TemplateContainer GetTemplateContainer() {
			return this.GetComponent<TemplateContainer>("TemplateView/TemplateContainer");
		}

		protected override void Start() {
			base.Start();
			TemplateContainer.Player.loopPointReached += OnLoopPoint;
			TemplateContainer.Player.started += OnStarted;
			TemplateContainer.Player.seekCompleted += OnSeekCompleted;
		}

		private void OnLoopPoint(UnityEngine.Video.VideoPlayer source)
		{
			if (_isRendering) {
				_capture.StopCapture();
				_isRendering = false;
			}
		}

		private void OnFileRendered(string file) {
			// TrySetResult fails if the task was already canceled. In that case, or when the
			// object is inactive, the new file is deleted.
			var completed = _completion.TrySetResult(file);
			_completion = null;
			if (!gameObject.activeInHierarchy || !completed)
			{
				if (System.IO.File.Exists(file)) System.IO.File.Delete(file);
			}
		}

		private void Update() {
			if (_isRendering)
			{
				HomographyUtil.RenderCamera(TemplateContainer.Homographies, _camera);
				// Example: frame 150 of 300 reports 0.5. Frame 0 is skipped.
				if (TemplateContainer.Player.frame > 0) ProgressEvent.Dispatch(TemplateContainer.Player.frame / (float)TemplateContainer.Player.frameCount);
			}
		}

		protected override void OnDisable() {
			base.OnDisable();
			TryCancel();
		}

		private void TryCancel() {
			_completion?.TrySetCanceled();
			_isRendering = false;
			// Using the flag clears any pending start request, so a later started event does not
			// begin capture.
			_shouldStartRendering.Use();
			if (_capture.IsCapturing) _capture.StopCapture();
		}


		public async Task<string> RenderTemplate(Vector2 videoResolution) {
			// A local reference is kept because a cancel or a finished file can change or clear
			// the field while this method waits.
			var completion = _completion = new TaskCompletionSource<string>();
			TemplateContainer.Player.Stop();
			TemplateContainer.Player.frame = 0;
			TemplateContainer.Player.Play();
			TemplateContainer.Player.Pause();

			await Frames(FramesToWait);
			// Awaiting a canceled task throws TaskCanceledException to the caller.
			if (completion.Task.IsCanceled) return await completion.Task;

			TemplateContainer.Player.Play();
			_videoResolution = videoResolution;
			_shouldStartRendering.SetOn();
			return await _completion.Task;
		}

		private void OnSeekCompleted(UnityEngine.Video.VideoPlayer source) {
		}


		private void TryStartRendering() {
			if (_shouldStartRendering.Use())
			{
				_isRendering = true;
				_capture.StartCapture(CaptureObject.rect.size, _videoResolution, CaptureObject.localScale.y, CaptureObject);
				// CaptureCamera.StartCapture turns the camera on, so it is turned off again here
				// to keep rendering manual.
				_camera.enabled = false;
			}
		}

		private void OnStarted(UnityEngine.Video.VideoPlayer source) {
			TryStartRendering();
		}

		public void CancelRendering() {
			TryCancel();
		}
	}
}
