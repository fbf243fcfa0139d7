using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI.Utils
{
    // Hides itself when a mouse button goes down outside of it.
    public class HideOnClickOutside : RectTransformBehaviour
    {
        // The frame of the last hiding: the click that hid the object must not show it again.
        protected int HideFrame { get; private set; } = -1;

        // The frame of the last showing: the press that showed the object must not hide it.
        private int _showFrame = -1;

        protected override void OnEnable()
        {
            base.OnEnable();
            _showFrame = Time.frameCount;
        }

        public void Hide()
        {
            IsVisible = false;
            HideFrame = Time.frameCount;
        }

        private void Update()
        {
            if (Time.frameCount != _showFrame && InputUtil.AnyMouseButtonDown() && !UIUtil.RaycastMousePointer(gameObject))
            {
                Hide();
            }
        }
    }
}
