// Stand-in for the Unity engine: UnityEngine.UI.VerticalLayoutGroup. Places the active children of its object
// one below the other from its top edge, each keeping its own height and its horizontal place (it controls no
// child's size; no padding or spacing). It is laid out where Unity lays out: when LayoutRebuilder rebuilds it,
// and at the end of each EngineLoop.Step, before the events of the next frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : UIBehaviour
    {
        private static readonly List<VerticalLayoutGroup> Groups = new List<VerticalLayoutGroup>();

        static VerticalLayoutGroup()
        {
            EngineLoop.AfterLateUpdate += () => LayoutRebuilder.Rebuild(Groups);
        }

        protected VerticalLayoutGroup()
        {
        }

        // The height that its children take: the sum of the active ones' heights.
        public virtual float preferredHeight
        {
            get
            {
                float height = 0f;
                foreach (RectTransform child in ActiveChildren())
                {
                    height += child.rect.height;
                }
                return height;
            }
        }

        public virtual void SetLayoutVertical()
        {
            float top = 0f;
            foreach (RectTransform child in ActiveChildren())
            {
                float height = child.rect.height;
                if (child.anchorMin.y != 1f || child.anchorMax.y != 1f)
                {
                    child.anchorMin = new Vector2(child.anchorMin.x, 1f);
                    child.anchorMax = new Vector2(child.anchorMax.x, 1f);
                    child.sizeDelta = new Vector2(child.sizeDelta.x, height);
                }
                child.anchoredPosition = new Vector2(child.anchoredPosition.x, -top - height * (1f - child.pivot.y));
                top += height;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Groups.Add(this);
        }

        protected override void OnDisable()
        {
            Groups.Remove(this);
            base.OnDisable();
        }

        private IEnumerable<RectTransform> ActiveChildren()
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf && child is RectTransform rect)
                {
                    yield return rect;
                }
            }
        }
    }
}
