using System.IO;
using UnityEngine;

namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// What the editor's build holds beside its scenes: the prefabs and settings assets that the code loads
    /// through Resources, and the files of StreamingAssets. The licence file is not to be had: an empty one
    /// stands in, so the licence stays refused.
    /// </summary>
    public static class EditorAssets
    {
        public static void Register()
        {
            var licence = Path.Combine(Application.streamingAssetsPath, "Aspose.Imaging.lic");
            if (!File.Exists(licence))
            {
                File.WriteAllBytes(licence, new byte[0]);
            }
        }
    }
}
