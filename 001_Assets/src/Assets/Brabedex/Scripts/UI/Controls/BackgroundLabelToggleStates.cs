/*
 * Variant of LabelToggleStates that recolours with the element palette, using the pressed colour,
 * not the selected one, for all toggled states.
 */
using Assets.Brabedex.Scripts.Constants;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class BackgroundLabelToggleStates : LabelToggleStates
    {
        public BackgroundLabelToggleStates()
        {
            DefaultColor = GraphicsConstants.Element;
            HoverColor = GraphicsConstants.ElementHover;
            ToggleColor = GraphicsConstants.ElementPressed;
        }
    }
}
