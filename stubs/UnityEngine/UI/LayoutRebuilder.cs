// Stand-in for the Unity engine: UnityEngine.UI.LayoutRebuilder. There is no layout pass here,
// so a forced rebuild leaves the rects as they are.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
