/*
 * The look of an input field's background; the value is also the index of the state's sprite.
 */
namespace Assets.Brabedex.Scripts.UI.Controls
{
    public enum InputState
    {
        Default,
        Hover,
        Edit
    }
}
