// Stand-in for the Unity engine: UnityEngine.Input. There is no device: a host or test sets the state
// (SetKey, SetMouseButton, mousePosition, mouseScrollDelta, inputString ...). A key or button that went
// down or up since the last EngineLoop.Step reads as GetKeyDown/GetKeyUp until the end of the next step.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static Vector2 mouseScrollDelta { get; set; }

        public static string inputString { get; set; } = string.Empty;

        public static int touchCount => touches.Length;

        // There is no touch screen: a host or test may set the current touches.
        public static Touch[] touches { get; set; } = new Touch[0];

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Held.Add(key))
            {
                Down.Add(key);
            }
            else if (!pressed && Held.Remove(key))
            {
                Up.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);

        public static void SetAxis(string axisName, float value) => Axes[axisName] = value;

        // Clears the per-frame state (down, up, typed text, scroll) at the end of a frame.
        public static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
            inputString = string.Empty;
            mouseScrollDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode key) => Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        public static bool GetKey(string name) => GetKey(KeyNames.Parse(name));

        public static bool GetKeyDown(string name) => GetKeyDown(KeyNames.Parse(name));

        public static bool GetMouseButton(int button) => Held.Contains(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => Down.Contains(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    // Unity's key names ("a", "left shift", "[1]", "f1", "return" ...) as KeyCodes.
    internal static class KeyNames
    {
        internal static KeyCode Parse(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
            {
                return KeyCode.A + (n[0] - 'a');
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1]))
            {
                return KeyCode.Keypad0 + (n[1] - '0');
            }
            switch (n)
            {
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
                case "left cmd": return KeyCode.LeftCommand;
                case "right cmd": return KeyCode.RightCommand;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
                case "return": return KeyCode.Return;
                case "enter": return KeyCode.KeypadEnter;
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "delete": return KeyCode.Delete;
                case "insert": return KeyCode.Insert;
                case "home": return KeyCode.Home;
                case "end": return KeyCode.End;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
            }
            if (n.Length > 1 && n[0] == 'f' && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 15)
            {
                return KeyCode.F1 + (f - 1);
            }
            throw new System.ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
