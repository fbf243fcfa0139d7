/*
 * Container for transition views drawn over the workspace. While visible, every scroll or zoom of
 * the workspace marks each active child transition view's position dirty. IsEditingBindings dims
 * the container and turns off its interaction, and TryShow ties visibility to the top panel's
 * transitions switch.
 */
using Brabedex.Scripts.Effects;
using Mokus2D.Effects.Tweening.Properties;
using Mokus2D.Effects.Tweening;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.WorkspaceTransitions
{
    public class TransitionsContainerView : RectTransformBehaviour
    {
        private CanvasGroup _canvasGroup;
        private Workspace _workspace;

        public bool IsEditingBindings
        {
            get
            {
                // Editing state is stored only as the canvas group's interactable flag, so it
                // reads true whenever interaction is off.
                return !_canvasGroup.interactable;
            }
            set
            {
                // Returning early avoids restarting the alpha tween when the state does not
                // change.
                if (value == IsEditingBindings) return;

                _canvasGroup.interactable = !value;
                // Fades to 40% opacity while editing and back to full otherwise.
                _canvasGroup.Tween(CanvasGroupProperties.Alpha, value ? 0.4f : 1f);
            }
        }
        
        protected override void Awake()
        {
            base.Awake();

            // Clears any children present when the object wakes, so the container starts empty.
            gameObject.DestroyAllChildrenImmediate();
            _canvasGroup = GetComponent<CanvasGroup>();
            _workspace = GetComponentInParent<Workspace>();
        }

        protected override void Start()
        {
            base.Start();
            
            // Subscriptions are made in Start, after Awake has found the parent workspace.
            _workspace.ScrollableContainer.ContentZoomChangeEvent += OnZoomChange;
            _workspace.ScrollableContainer.ContentPositionChangeEvent += OnPositionChange;

            TryShow();
        }

        public void Hide()
        {
            IsVisible = false;
        }
        
        public void TryShow()
        {
            IsVisible = _workspace.TopPanel.IsTransitionsOn;
        }

        private void OnPositionChange(Vector2 obj)
        {
            if (IsVisible)
            {
                RefreshTransitions();
            }
        }

        private void OnZoomChange(float obj)
        {
            if (IsVisible)
            {
                RefreshTransitions();
            }
        }

        private void RefreshTransitions()
        {
            // Inactive children and children without a TransitionViewBase are skipped.
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    TransitionViewBase transitionView = child.GetComponent<TransitionViewBase>();
                    if (transitionView != null)
                    {
                        transitionView.SetPositionDirty();
                    }
                }
            }
        }
    }
}
