/*
 * A selectable with state icons that also has an on state: while on, its icons show the toggle
 * states instead of the plain ones.
 */
namespace Assets.Brabedex.Scripts.UI.Controls.Styles
{
    public abstract class ToggleWithIconBase : SelectableWithIcon
    {
        private bool _isOn;

        public bool IsOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    RefreshState();
                }
            }
        }

        public override void RefreshState()
        {
            if (!_isOn)
            {
                base.RefreshState();
                return;
            }
            RefreshOpacity();
            if (IsInteractable && IsPressed)
            {
                SetState(ButtonState.TogglePress);
            }
            else if (IsInteractable && IsHover)
            {
                SetState(ButtonState.ToggleHover);
            }
            else
            {
                SetState(ButtonState.Toggle);
            }
        }
    }
}
