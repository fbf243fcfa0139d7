// Stand-in for the Unity engine: UnityEngine.UI.Image, a Graphic showing a Sprite.
namespace UnityEngine.UI
{
    /// <summary>
    /// The sprite's reference scale comes from a parent CanvasScaler here, while Unity reads it
    /// from the canvas.
    /// </summary>
    public class Image : MaskableGraphic
    {
        private Sprite _sprite;

        protected Image()
        {
        }

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        // Sprite pixels per canvas unit, as the canvas's scaler sets it.
        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = _sprite != null ? _sprite.pixelsPerUnit : 100f;
                CanvasScaler scaler = GetComponentInParent<CanvasScaler>();
                float referencePixelsPerUnit = scaler != null ? scaler.referencePixelsPerUnit : 100f;
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        public float preferredWidth
        {
            get { return _sprite != null ? _sprite.rect.width / pixelsPerUnit : 0f; }
        }

        public float preferredHeight
        {
            get { return _sprite != null ? _sprite.rect.height / pixelsPerUnit : 0f; }
        }

        public void SetNativeSize()
        {
            if (_sprite == null)
            {
                return;
            }
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }
    }
}
