/*
 * ButtonStates that forwards its state to every IButtonStates component on this object or below
 * it, inactive ones included. Disabled and idle both map to Default, and pressed wins over hover.
 */
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    [RequireComponent(typeof(Selectable), typeof(CanvasGroup))]
    public class SelectableWithIcon : ButtonStates
    {
        protected IButtonStates[] Icons { get; private set; }

        protected override void Awake()
        {
            // Collected before base.Awake because that call runs RefreshState, which loops over
            // Icons. Children added later are not picked up.
            Icons = GetComponentsInChildren<IButtonStates>(true);
            base.Awake();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            IsHover = false;
        }

        public override void RefreshState()
        {
            RefreshOpacity();

            if (!IsInteractable)
            {
                SetState(ButtonState.Default);
            }
            else if (IsPressed)
            {
                SetState(ButtonState.Pressed);
            }
            else if (IsHover)
            {
                SetState(ButtonState.Hover);
            }
            else
            {
                SetState(ButtonState.Default);
            }
        }

        protected void SetState(ButtonState state)
        {
            // GetComponentsInChildren also searches this object, so IButtonStates components here
            // receive the state too.
            foreach (var icon in Icons)
            {
                icon.State = state;
            }
        }
    }
}
