using UnityEngine;

namespace Brabedex.Player.Scenes
{
    public static partial class EditorScenes
    {
        // The workspace items' prefabs, which the Mirror app and the web player load too.
        private static void RegisterItemAssets()
        {
        }
    }
}
