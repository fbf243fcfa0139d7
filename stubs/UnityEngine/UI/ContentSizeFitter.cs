// Stand-in for the Unity engine: UnityEngine.UI.ContentSizeFitter. With verticalFit PreferredSize it makes its
// object as high as the vertical layout group beside it wants; it is fitted when that group is laid out
// (LayoutRebuilder).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            PreferredSize
        }

        protected ContentSizeFitter()
        {
        }

        public FitMode verticalFit { get; set; }

        public virtual void SetLayoutVertical()
        {
            VerticalLayoutGroup group = GetComponent<VerticalLayoutGroup>();
            if (verticalFit == FitMode.PreferredSize && group != null)
            {
                ((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, group.preferredHeight);
            }
        }
    }
}
