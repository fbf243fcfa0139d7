/*
 * Moves the preview panel between window, full-screen and hidden states with tweens. Setting
 * IsVisible or CurrentState triggers ApplyState. ApplyState stops any running tween, saves the
 * window's position and size when leaving Window, and schedules a preview refresh when leaving
 * Hidden. Full screen reparents the panel to the root's top layer and tweens it to the canvas
 * size. Window puts the panel back under its original parent and sibling index and tweens it back
 * to the saved geometry. IsFullScreen turns true only when the full-screen tween completes; that
 * hides the root UI and raises FullScreenChangeEvent.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Brabedex.Scripts.Extensions;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.UI.Layers;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Mokus2D.Effects.Tweening;
using Mokus2D.Effects.Tweening.Properties;
using Mokus2D.Effects.Tween.Easing;
using UnityEngine;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.Preview {
    [RequireComponent(typeof(PreviewPanel))]
    public class PreviewPanelStates : TweenerBehaviour {
        /// <summary>
        /// Raised with the new IsFullScreen value whenever that value actually changes.
        /// </summary>
        public event Action<bool> FullScreenChangeEvent;

        protected RectTransform RectTransform { get; private set; }

        public override bool IsVisible {
            get { return _isVisible; }
            set {
                // True maps to Window and false to Hidden. Only this setter updates _isVisible;
                // assigning CurrentState directly leaves it as it was.
                if (_isVisible != value) {
                    CurrentState = value ? PreviewState.Window : PreviewState.Hidden;
                    _isVisible = value;
                }
            }
        }

        public bool IsFullScreen {
            get { return _isFullScreen; }
            set {
                if (_isFullScreen != value) {
                    _isFullScreen = value;
                    // The root UI is hidden while in full screen and shown again when leaving it.
                    _root.IsUIVisible = !value;
                    FullScreenChangeEvent.Dispatch(value);
                }
            }
        }

        public PreviewState CurrentState {
            get { return _currentState; }
            set {
                // Assigning the current state again is ignored, so ApplyState runs only on real
                // transitions.
                if (_currentState != value) {
                    PreviewState previousState = _currentState;
                    _currentState = value;
                    ApplyState(previousState, _currentState);
                }
            }
        }

        protected override object TweenerTarget { get { return transform; } }

        private PreviewPanel _preview;
        private PreviewState _currentState;

        /// <summary>
        /// Last window geometry, captured when leaving Window and restored by ApplyWindow.
        /// </summary>
        private Vector3 _windowPosition;
        private Vector2 _windowSize;
        private Root _root;
        /// <summary>
        /// The original parent and sibling index let window mode undo the reparenting done for full
        /// screen.
        /// </summary>
        private RectTransform _initialParent;
        private int _initialIndex;
        private Workspace _workspace;
        private bool _isVisible = true;
        private bool _isFullScreen;

        protected override void Awake() {
            base.Awake();
            _preview = GetComponent<PreviewPanel>();
            RectTransform = (RectTransform) transform;
            _root = GetComponentInParent<Root>();
            _initialParent = (RectTransform) RectTransform.parent;
            _initialIndex = RectTransform.GetSiblingIndex();
            _workspace = this.GetComponentInSibling<Workspace>(false);

            // Unsubscribed in OnDestroy.
            ScreenManager.Instance.ScreenResizeEvent += OnScreenResize;
        }

        private void ApplyState(PreviewState previousState, PreviewState currentState) {
            // Stopped first so a tween from an earlier transition does not keep animating against
            // the new one.
            Tweener.Stop();

            if (previousState == PreviewState.Window) {
                _windowPosition = transform.localPosition;
                _windowSize = RectTransform.GetSignedSize();
            }
            // Coming back from Hidden refreshes the preview twice: once on the next frame, and
            // again when the window or full-screen tween completes.
            var refreshPreview = previousState == PreviewState.Hidden;
            if (refreshPreview) {
                RefreshInNextFrame();
            }

            switch (currentState) {
                case PreviewState.FullScreen:
                    ApplyFullscreen(refreshPreview);
                    break;
                case PreviewState.Window:
                    ApplyWindow(refreshPreview);
                    break;
                case PreviewState.Hidden:
                    ApplyHidden();
                    break;
            }
        }

        private void ApplyHidden() {
            _root.IsUIVisible = true;
            _preview.Header.IsFullscreen = false;
            IsFullScreen = false;
            // Shrinks to zero scale at the top panel's preview position, then deactivates the
            // object once the tween ends.
            Tweener.Fast()
                .Tween(TransformProperties.Position, _workspace.TopPanel.PreviewPosition)
                .Tween(TransformProperties.LocalScale, new Vector3(0f, 0f, 1f))
                .Ease(Cubic.EaseInOut)
                .SetAfter(ComponentProperties.IsActive, false);
        }

        private void ApplyWindow(bool refreshPreview) {
            // Reactivated first because hiding deactivates the object.
            gameObject.SetActive(true);
            _preview.Header.IsScaleInteractable = true;
            _preview.IsResizerInteractable = true;
            IsFullScreen = false;
            _preview.Header.IsFullscreen = false;
            RectTransform.SetParent(_initialParent);
            RectTransform.SetSiblingIndex(_initialIndex);
            TweenWindowSize(_windowPosition, _windowSize, refreshPreview);
        }

        /// <summary>
        /// Defers the preview refresh by one frame after ApplyState.
        /// </summary>
        private async void RefreshInNextFrame() {
            await NextFrame();
            _preview.Refresh();
        }

        private void ApplyFullscreen(bool refreshPreview) {
            gameObject.SetActive(true);
            RectTransform.SetParent(_root.Top);
            _preview.Header.IsScaleInteractable = false;
            _preview.Header.IsFullscreen = true;
            _preview.IsResizerInteractable = false;
            var canvasSize = GetCanvasSize();
            // Example: a 1920x1080 canvas gives a target local position of (-960,540) and a size
            // of 1920x1080.
            TweenWindowSize(new Vector2(-canvasSize.x, canvasSize.y) / 2, canvasSize, refreshPreview)
                .OnComplete(OnFullscreenComplete);
        }

        private Vector2 GetCanvasSize() {
            return RectTransform.GetCanvas().rect.size;
        }

        private TweenObject TweenWindowSize(Vector3 targetPosition, Vector2 targetSize,
            bool refreshPreview) {
            // Position, size and scale share one tween. Scaling back to one undoes the zero scale
            // left by hiding.
            TweenObject tween = Tweener.Fast()
                .Tween(TransformProperties.LocalPosition, targetPosition)
                .Tween(RectTransformProperties.Size, targetSize)
                .Tween(TransformProperties.LocalScale, Vector3.one);
            if (refreshPreview) {
                tween.OnComplete(_preview.Refresh);
            }
            return tween;
        }

        private void OnScreenResize() {
            // Only full screen follows screen resizes, snapping to the new canvas without a tween;
            // window mode keeps its size.
            if (CurrentState == PreviewState.FullScreen) {
                Tweener.Stop();
                var canvasSize = GetCanvasSize();
                RectTransform.SetSizeWithCurrentAnchors(canvasSize);
                RectTransform.localPosition = new Vector2(-canvasSize.x, canvasSize.y) / 2;
            }
        }

        public override void OnDestroy() {
            base.OnDestroy();
            // Skips unsubscribing when ScreenManager is no longer initialized.
            if (ScreenManager.IsInitialized) {
                ScreenManager.Instance.ScreenResizeEvent -= OnScreenResize;
            }
        }

        private void OnFullscreenComplete() {
            // Set only after the tween, so the root UI is hidden once the panel covers the canvas.
            IsFullScreen = true;
        }

    }
}
