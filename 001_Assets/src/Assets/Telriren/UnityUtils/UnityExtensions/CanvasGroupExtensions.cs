using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class CanvasGroupExtensions
    {
        public static void SetVisibleAndInteractable(this CanvasGroup group, bool value)
        {
            group.alpha = value ? 1 : 0;
            group.interactable = value;
            group.blocksRaycasts = value;
        }
    }
}
