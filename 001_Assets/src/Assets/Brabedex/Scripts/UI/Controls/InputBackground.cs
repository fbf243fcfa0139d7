/*
 * Picks a background sprite per InputState, using the enum's numeric value as the index into
 * Sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class InputBackground : StateImage<InputState>
    {
        protected override int StateToIndex(InputState state)
        {
            return (int) state;
        }
    }
}
