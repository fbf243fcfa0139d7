// Stand-in for the Unity engine: UnityEngine.UI.Mask (stencil masking of the children; nothing is drawn here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        private RectTransform _rectTransform;

        protected Mask()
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

        public bool showMaskGraphic { get; set; } = true;
    }
}
