/*
 * Exposes a mask's enabled and non-rectangular flags, its Graphic image and the masked content
 * transform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Effects.Masking
{
    public interface IMaskItem
    {
        bool IsMaskEnabled { get; }
        bool IsNonRectMask { get; }
        Graphic MaskImage { get; }
        RectTransform Content { get; }
    }
}
