// Stand-in for the Unity engine: UnityEngine.GUIUtility. The engine's copy buffer is kept in memory.
namespace UnityEngine
{
    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
