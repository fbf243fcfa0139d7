/*
 * Reads Input for a MouseButton: IsDown only in the frame the button went down, IsPressed on every
 * frame it is held.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityConstants
{
    public static class MouseButtonExtensions
    {
        public static bool IsDown(this MouseButton button)
        {
            return Input.GetMouseButtonDown((int) button);
        }

        public static bool IsPressed(this MouseButton button)
        {
            return Input.GetMouseButton((int) button);
        }
    }
}
