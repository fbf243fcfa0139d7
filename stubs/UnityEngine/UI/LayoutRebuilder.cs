// Stand-in for the Unity engine: UnityEngine.UI.LayoutRebuilder. A rebuild lays out the vertical layout groups
// under the root, each after its content size fitter, inner groups first, so that a group fitted to its
// children has its height before its parent's group places it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            Rebuild(layoutRoot.GetComponentsInChildren<VerticalLayoutGroup>());
        }

        internal static void Rebuild(IEnumerable<VerticalLayoutGroup> groups)
        {
            foreach (VerticalLayoutGroup group in groups.OrderByDescending(g => Depth(g.transform)).ToArray())
            {
                if (!group.isActiveAndEnabled)
                {
                    continue;
                }
                ContentSizeFitter fitter = group.GetComponent<ContentSizeFitter>();
                if (fitter != null && fitter.isActiveAndEnabled)
                {
                    fitter.SetLayoutVertical();
                }
                group.SetLayoutVertical();
            }
        }

        private static int Depth(Transform transform)
        {
            int depth = 0;
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                depth++;
            }
            return depth;
        }
    }
}
