using Brabedex.Scripts.PreviewApp.FileSystem;

namespace Brabedex.Scripts.PreviewApp.Platforms.Android {
    public class ExternalFileLoaderAndroid : ExternalFileLoaderBase {
        private MirrorFilesView _mirror;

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

        private void TryLoadExternalFile() {
        }
    }
}
