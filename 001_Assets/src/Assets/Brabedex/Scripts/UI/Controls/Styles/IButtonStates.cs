/*
 * A part of a button that changes its look with the button's state.
 */
namespace Assets.Brabedex.Scripts.UI.Controls.Styles
{
    public interface IButtonStates
    {
        ButtonState State { get; set; }
        void UpdateState();
    }
}
