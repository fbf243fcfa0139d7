// Stand-in for the Unity engine: UnityEngine.UI.RectMask2D (clipping of the children to the rect; nothing is drawn here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour
    {
        private RectTransform _rectTransform;

        protected RectMask2D()
        {
        }

        public RectTransform rectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }
    }
}
