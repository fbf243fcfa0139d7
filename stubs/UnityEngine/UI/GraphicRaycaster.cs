// Stand-in for the Unity engine: UnityEngine.UI.GraphicRaycaster.
// Hits the Graphics of its canvas that are raycast targets, active, not under a CanvasGroup that
// blocks no raycasts, and whose rect holds the point. Screen points are taken as world points
// (an overlay canvas); later graphics in the hierarchy lie on top.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        protected GraphicRaycaster()
        {
        }

        public override Camera eventCamera
        {
            get { return null; }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic graphic = graphics[i];
                if (!graphic.raycastTarget || !graphic.IsActive() || !BlocksRaycasts(graphic.transform))
                {
                    continue;
                }
                RectTransform rectTransform = graphic.rectTransform;
                Vector3 local = rectTransform.InverseTransformPoint(eventData.position);
                if (!rectTransform.rect.Contains(local))
                {
                    continue;
                }
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = graphic.gameObject,
                    module = this,
                    depth = i,
                    index = resultAppendList.Count,
                    worldPosition = eventData.position,
                    screenPosition = eventData.position
                });
            }
        }

        // False when a CanvasGroup on the way up (until one that ignores its parents) blocks no raycasts.
        private static bool BlocksRaycasts(Transform target)
        {
            Transform current = target;
            while (current != null)
            {
                bool ignoreParents = false;
                foreach (CanvasGroup group in current.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                    ignoreParents |= group.ignoreParentGroups;
                }
                if (ignoreParents)
                {
                    return true;
                }
                current = current.parent;
            }
            return true;
        }
    }
}
