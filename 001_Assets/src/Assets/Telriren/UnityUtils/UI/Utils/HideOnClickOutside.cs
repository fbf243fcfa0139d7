using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI.Utils
{
    // Hides itself when a mouse button goes down outside of it.
    public class HideOnClickOutside : RectTransformBehaviour
    {
        // The frame of the last hiding: the click that hid the object must not show it again.
        protected int HideFrame { get; private set; } = -1;

        public void Hide()
        {
            IsVisible = false;
            HideFrame = Time.frameCount;
        }

        private void Update()
        {
            if (InputUtil.AnyMouseButtonDown() && !UIUtil.RaycastMousePointer(gameObject))
            {
                Hide();
            }
        }
    }
}
