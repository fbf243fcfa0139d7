/*
 * Fades a control to the disabled alpha while its Selectable is not interactable. It reads the
 * Selectable's flag every frame and writes the CanvasGroup alpha only when the flag changes.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    [RequireComponent(typeof(CanvasGroup), typeof(Selectable))]
    public class InteractableState : BehaviourBase
    {
        /// <summary>
        /// Starts false, so Awake's RefreshState applies the disabled alpha until the first Update
        /// reads the Selectable.
        /// </summary>
        private bool _isInteractable;

        private Selectable _selectable;
        private CanvasGroup _group;

        protected override void Awake()
        {
            base.Awake();
            _selectable = GetComponent<Selectable>();
            _group = GetComponent<CanvasGroup>();

            RefreshState();
        }

        private bool IsInteractable
        {
            get
            {
                return _isInteractable;
            }
            set
            {
                if (_isInteractable != value)
                {
                    _isInteractable = value;
                    RefreshState();
                }
            }
        }

        public void Update()
        {
            IsInteractable = _selectable.interactable;
        }

        private void RefreshState()
        {
            _group.alpha = IsInteractable ? 1 : GraphicsConstants.DisabledAlpha;
        }
    }
}
