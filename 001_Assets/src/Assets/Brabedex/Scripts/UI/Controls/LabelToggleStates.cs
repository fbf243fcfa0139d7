/*
 * Colours a child Text from a ButtonState that is set from outside, for example by
 * SelectableWithIcon, which sets State on each IButtonStates it found. Default and Hover have
 * their own colours, and Pressed and the three toggle states all share ToggleColor. Subclasses
 * replace the three protected colours in their constructor.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class LabelToggleStates : BehaviourBase, IButtonStates
    {
        private Text _text;
        private ButtonState _state;

        /// <summary>
        /// Field initializers run before a subclass constructor, so the subclass values win before
        /// Awake.
        /// </summary>
        protected Color DefaultColor = GraphicsConstants.Element;
        protected Color HoverColor = GraphicsConstants.ElementHover;
        protected Color ToggleColor = GraphicsConstants.ElementSelected;

        protected override void Awake()
        {
            base.Awake();

            _text = GetComponentInChildren<Text>();

            RefreshState();
        }

        public ButtonState State
        {
            get { return _state; }
            set
            {
                // Has no change check, so every assignment recolours the text.
                _state = value;
                RefreshState();
            }
        }

        private void RefreshState()
        {
            // An assignment made before Awake or while the component is disabled is stored but not
            // shown; Awake then shows the stored state.
            if (_text == null || !enabled)
            {
                return;
            }

            // Values outside the listed cases leave the colour unchanged.
            switch (State)
            {
                case ButtonState.Default: _text.color = DefaultColor;
                    break;
                case ButtonState.Hover: _text.color = HoverColor;
                    break;
                case ButtonState.Pressed:
                case ButtonState.Toggle:
                case ButtonState.ToggleHover:
                case ButtonState.TogglePress: _text.color = ToggleColor;
                    break;
            }
        }
        /// <summary>
        /// Required by IButtonStates; nothing to do here, since the State setter already applies
        /// the colour.
        /// </summary>
        public void UpdateState()
        {
        }
    }
}
