using System.IO;
using Brabedex.Scripts.PreviewApp.FileSystem;

namespace Brabedex.Scripts.PreviewApp.Platforms.Android {
    public class ExternalFileLoaderAndroid : ExternalFileLoaderBase {
        private MirrorFilesView _mirror;
        private bool _isExternalFileLoaded;

        protected override void Awake() {
            base.Awake();

            _mirror = GetComponent<MirrorFilesView>();
        }
        
        protected override void OnEnable() {
            base.OnEnable();
            TryLoadExternalFile();
        }

        protected override void Start() {
            base.Start();
            TryLoadExternalFile();
        }

        // The file the app was started with is copied beside the app's own files and opened,
        // once: OnEnable runs again whenever the app comes back.
        private void TryLoadExternalFile() {
            string startupFile = EnvironmentUtil.GetStartupFilePath();
            if (startupFile == null || _isExternalFileLoaded) {
                return;
            }

            string localFilePath =
                GetUniqueLocalFilePath(Path.GetFileName(startupFile));

            if (EnvironmentUtil.TryGetStartupFile(localFilePath)) {
                _isExternalFileLoaded = true;
                _mirror.AddAndOpen(localFilePath);
            }
        }
    }
}
