// Stand-in for the Unity engine: UnityEngine.UI.LayoutElement. Holds the sizes that a layout pass
// would read (-1: not set); there is no layout pass here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        protected LayoutElement()
        {
        }

        public virtual float minWidth { get; set; } = -1f;

        public virtual float preferredWidth { get; set; } = -1f;
    }
}
