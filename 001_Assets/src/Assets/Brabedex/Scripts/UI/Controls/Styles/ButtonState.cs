/*
 * The look of a button or toggle; the value is also the index of the state's sprite.
 */
namespace Assets.Brabedex.Scripts.UI.Controls.Styles
{
    public enum ButtonState
    {
        Default,
        Hover,
        Pressed,
        Toggle,
        ToggleHover,
        TogglePress
    }
}
