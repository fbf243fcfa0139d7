/*
 * Draws the drag line as a UI image placed at a start point, sized to the distance and rotated
 * toward an end point. Actions calls SetPosition every frame during a drag.
 */
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public class Arrow : RectTransformBehaviour
    {
        private Image _image;

        public bool IsVisible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public float Length
        {
            set { RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, value); }
        }

        public Color Color
        {
            get { return _image.color; }
            set { _image.color = value; }
        }
        
        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        public void Initialize()
        {
            // Initialize is guarded, so it can run before Awake or more than once.
            if (_image == null)
                _image = GetComponent<Image>();
        }

        public void SetPosition(Vector2 start, Vector2 end)
        {
            // The pivot goes to the start point. The world direction is turned into local space,
            // so the length stays right under scaled parents. The z rotation turns the object's x
            // axis toward the end point; for example, start (0,0) and end (0,10) give 90 degrees,
            // pointing up.
            RectTransform.position = start;
            var direction = end - start;
            Length = RectTransform.InverseTransformVector(direction).magnitude;
            RectTransform.localRotation = Quaternion.Euler(0, 0, direction.Atan2().RadiansToDegrees());
        }
    }
}
