/*
 * Base for button visuals that follow hover, press and interactable state. Hover and press come
 * from pointer events, and interactability is polled. Each property setter calls the abstract
 * RefreshState only when its value changes. Awake calls RefreshState once after caching the
 * Selectable and CanvasGroup, so a subclass must set up its own parts before it calls base.Awake.
 * Update recomputes interactability every frame. OnDisable clears hover and press, so a control
 * that is hidden mid-press does not come back showing the pressed or hover look.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class ButtonStates : RectTransformBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        private bool _isHover;
        private bool _isPressed;

        private Selectable _selectable;
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Starts true. It stays true when there is no Selectable, because Update only writes it
        /// when one exists.
        /// </summary>
        private bool _isInteractable = true;

        public abstract void RefreshState();

        protected override void Awake()
        {
            base.Awake();

            _selectable = GetComponent<Selectable>();
            _canvasGroup = GetComponent<CanvasGroup>();

            RefreshState();
        }

        /// <summary>
        /// A missing Selectable counts as interactable.
        /// </summary>
        private bool IsSelfInteractable
        {
            get { return _selectable == null || _selectable.interactable; }
        }

        protected bool IsHover
        {
            get { return _isHover; }
            set
            {
                if (_isHover != value)
                {
                    _isHover = value;
                    RefreshState();
                }
            }
        }

        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                if (_isPressed != value)
                {
                    _isPressed = value;
                    RefreshState();
                }
            }
        }

        public bool IsInteractable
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

        protected virtual void Update()
        {
            if (_selectable != null)
            {
                // Interactable only when the Selectable's own flag and the game object's
                // IsInteractable extension are both true.
                IsInteractable = IsSelfInteractable && gameObject.IsInteractable();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            IsHover = false;
            IsPressed = false;
        }

        protected void RefreshOpacity()
        {
            // Opacity follows only the Selectable's own flag, not the combined IsInteractable. A
            // control blocked only by the game object check therefore keeps full alpha.
            _canvasGroup.alpha = IsSelfInteractable ? 1 : GraphicsConstants.DisabledAlpha;
        }

        // IPointerEnterHandler
        public void OnPointerEnter(PointerEventData eventData)
        {
            IsHover = true;
        }

        // IPointerExitHandler
        public void OnPointerExit(PointerEventData eventData)
        {
            IsHover = false;
        }

        // IPointerDownHandler
        public void OnPointerDown(PointerEventData eventData)
        {
            // Press is recorded even while the control is not interactable. Subclasses check
            // IsInteractable first when they choose a look.
            IsPressed = true;
        }

        // IPointerUpHandler
        public void OnPointerUp(PointerEventData eventData)
        {
            IsPressed = false;
        }
    }
}
