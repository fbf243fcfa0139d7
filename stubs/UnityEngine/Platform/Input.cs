// Stand-in for the Unity engine: UnityEngine.Input. There is no device: a host or test sets the state
// (SetKey, SetMouseButton, mousePosition, mouseScrollDelta, touches); a mouse button going down is a press at
// mousePosition, which the event system is told of. A key or button that went down since
// the last EngineLoop.Step reads as GetKeyDown until the end of the next step.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static Vector2 mouseScrollDelta { get; set; }

        public static int touchCount => touches.Length;

        // There is no touch screen: a host or test may set the current touches.
        public static Touch[] touches { get; set; } = new Touch[0];

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Held.Add(key))
            {
                Down.Add(key);
            }
            else if (!pressed)
            {
                Held.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !GetMouseButton(button))
            {
                EventSystems.EventSystem.current?.Press(mousePosition);
            }
            SetKey(KeyCode.Mouse0 + button, pressed);
        }

        // Clears the per-frame state (keys gone down, scroll) at the end of a frame.
        internal static void EndFrame()
        {
            Down.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode key) => Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        public static bool GetMouseButton(int button) => Held.Contains(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => Down.Contains(KeyCode.Mouse0 + button);

        // The axes of Unity's default input settings that scripts read: the wheel, at sensitivity 0.1.
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? mouseScrollDelta.y * 0.1f : 0f;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
