/*
 * Colours a button's child Text by state. Disabled uses the default colour, so the CanvasGroup
 * fade is what marks it.
 */
using Assets.Brabedex.Scripts.Constants;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class ButtonLabel : ButtonStates
    {
        private Text _text;

        protected override void Awake()
        {
            // Fetched before base.Awake, because that call runs RefreshState, which writes to
            // _text.
            _text = GetComponentInChildren<Text>();
            base.Awake();
        }

        public override void RefreshState()
        {
            RefreshOpacity();

            // The order gives disabled priority over pressed, and pressed priority over hover.
            if (!IsInteractable)
            {
                _text.color = GraphicsConstants.Element;
            }
            else if (IsPressed)
            {
                _text.color = GraphicsConstants.ElementPressed;
            }
            else if (IsHover)
            {
                _text.color = GraphicsConstants.ElementHover;
            }
            else
            {
                _text.color = GraphicsConstants.Element;
            }
        }
    }
}
