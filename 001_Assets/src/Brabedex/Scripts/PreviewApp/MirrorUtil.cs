/*
 * Loads or unloads the scene named Mirror. Loading waits for completion, either added to or
 * replacing the open scenes, and returns the MirrorApplication it finds.
 */
using System.Threading.Tasks;
using Externals.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.PreviewApp;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brabedex.Scripts.PreviewApp {
    public static class MirrorUtil {
        #region Methods

        public static async Task<MirrorApplication> LoadMirrorScene(bool additive) {
            var mode = additive ? LoadSceneMode.Additive : LoadSceneMode.Single;
            await SceneManager.LoadSceneAsync("Mirror", mode);
            
            // Returns null if the loaded scenes contain no active MirrorApplication.
            return Object.FindObjectOfType<MirrorApplication>();
        }

        public static async Task UnloadMirrorScene() {
            await SceneManager.UnloadSceneAsync("Mirror");
        }

        #endregion
    }
}
