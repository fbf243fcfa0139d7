// Stand-in for the Unity engine: UnityEngine.Event, the immediate-mode GUI event. There is no GUI pass,
// so there is no current event unless a host sets one.
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }

        public Vector2 mousePosition { get; set; }

        public KeyCode keyCode { get; set; }

        public char character { get; set; }

        public void Use()
        {
            type = EventType.Used;
        }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        Used = 12
    }
}
