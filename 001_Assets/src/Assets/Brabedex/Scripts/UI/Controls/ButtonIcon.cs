/*
 * Sprite swapper that takes one sprite per ButtonState, using the enum's numeric value as the
 * index into Sprites.
 */
using Assets.Brabedex.Scripts.UI.Controls.Styles;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class ButtonIcon : StateImage<ButtonState>, IButtonStates
    {
        protected override int StateToIndex(ButtonState state)
        {
            return (int) state;
        }
        public void UpdateState()
        {
        }
    }
}
