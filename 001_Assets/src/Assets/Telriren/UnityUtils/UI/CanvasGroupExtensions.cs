/*
 * Sets a canvas group's alpha and input flags together: fully shown or fully hidden, or dimmed to
 * half alpha while not interactable.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI
{
    public static class CanvasGroupExtensions
    {
        private const float DisabledAlpha = 0.5f;

        /// <summary>
        /// False hides the group and also lets clicks pass through it.
        /// </summary>
        public static void SetVisibleAndInteractable(this CanvasGroup group, bool value)
        {
            group.alpha = value ? 1 : 0;
            group.interactable = value;
            group.blocksRaycasts = value;
        }

        // Dims the group while it is not interactable.
        public static void RefreshEnabledAlpha(this CanvasGroup group)
        {
            group.alpha = group.interactable ? 1 : DisabledAlpha;
        }
    }
}
