/*
 * Gives a button its own look while it is not interactable: a fixed sprite on the button image and
 * a fixed text colour. LateUpdate reads Button.interactable every frame, and the private setter
 * acts only when the value changes. When the button becomes interactable again, the text colour
 * saved in Awake is restored, and the sibling ButtonStates and ButtonIcon are asked to repaint so
 * that their current state replaces the disabled sprite.
 */
using UnityEngine;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class ButtonDisabledState : RectTransformBehaviour
    {
        public Sprite Image;
        public Color TextColor = GraphicsConstants.Element;

        private ButtonIcon _background;
        private Button _button;
        private Text _text;
        private ButtonStates _states;

        /// <summary>
        /// Starts true, so a button that is already interactable at its first LateUpdate gets no
        /// refresh.
        /// </summary>
        private bool _isInteractable = true;
        private Color _initialTextColor;

        protected override void Awake()
        {
            base.Awake();

            _button = GetComponent<Button>();
            _background = GetComponent<ButtonIcon>();
            _text = GetComponentInChildren<Text>();
            _states = GetComponent<ButtonStates>();
            // Captured once, before any disabled colour is applied, so it can be restored later.
            _initialTextColor = _text.color;
        }

        private bool IsInteractable
        {
            set
            {
                if (_isInteractable != value)
                {
                    _isInteractable = value;
                    RefreshState();
                }
            }
        }

        private void RefreshState()
        {
            if (!_isInteractable)
            {
                // Writes the button's target image directly, bypassing ButtonIcon. This is why
                // ButtonIcon must be forced to repaint later.
                _button.image.sprite = Image;
                _text.color = TextColor;
            }
            else
            {
                _text.color = _initialTextColor;

                // Both siblings come from GetComponent in Awake and have to be on the same object
                // as this component.
                _states.RefreshState();
                _background.ForceRefreshImage();
            }
        }
        
        /// <summary>
        /// Runs after every Update, so it sees changes to interactable made by other scripts
        /// earlier in the same frame.
        /// </summary>
        public void LateUpdate()
        {
            IsInteractable = _button.interactable;
        }
    }
}
