// Stand-in for the Unity engine: UnityEngine.Cursor. No pointer is drawn: the values are only kept.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        // The texture and hotspot last set; a host or test reads them.
        public static Texture2D CurrentTexture { get; private set; }

        public static Vector2 CurrentHotspot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            CurrentTexture = texture;
            CurrentHotspot = hotspot;
        }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }
}
