/*
 * Polls Unity's input for any held or newly pressed mouse button, or any touch.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    public static class InputUtil
    {
        /// <summary>
        /// Buttons 0, 1 and 2, which are Unity's left, right and middle buttons.
        /// </summary>
        private const int MouseButtonsCount = 3;

        public static bool AnyMouseButton()
        {
            for (int button = 0; button < MouseButtonsCount; button++)
            {
                if (Input.GetMouseButton(button))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only on the frame a button went down, not while it is held.
        /// </summary>
        public static bool AnyMouseButtonDown()
        {
            for (int button = 0; button < MouseButtonsCount; button++)
            {
                if (Input.GetMouseButtonDown(button))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Touches count only on devices that report them; elsewhere touchCount stays 0.
        /// </summary>
        public static bool AnyMouseOrTouch()
        {
            return AnyMouseButton() || Input.touchCount > 0;
        }
    }
}
