using Assets.Brabedex.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    /// <summary>
    /// SelectableWithIcon components work specific with LoseFocus
    /// </summary>
    [RequireComponent(typeof(CanvasGroup), typeof(ButtonLoseFocus))]
    public class ButtonWithIcon : SelectableWithIcon
    {
    }
}
