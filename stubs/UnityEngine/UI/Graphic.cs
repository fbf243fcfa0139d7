// Stand-in for the Unity engine: UnityEngine.UI.Graphic, the base of the drawn UI components.
// Holds colour, material and raycast flag. Nothing is drawn, so marking the mesh for a
// rebuild has nothing to do.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;
        private bool _raycastTarget = true;
        private Material _material;
        private RectTransform _rectTransform;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return _raycastTarget; }
            set { _raycastTarget = value; }
        }

        public virtual Material material
        {
            get { return _material; }
            set { _material = value; }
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

        public virtual void SetVerticesDirty()
        {
        }
    }
}
