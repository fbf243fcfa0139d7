/*
 * Takes a file URL passed to OnOpenWithUrl, turns it into a local path, and adds that file to the
 * file list and opens it. Files that sit in an Inbox folder are first moved into the persistent
 * data folder under a unique name.
 */
using System.IO;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.UnityExtensions;
using Externals.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.PreviewApp.FileSystem;

namespace Brabedex.Scripts.PreviewApp.Platforms.IOS {
    public class ExternalFileLoaderIOS : ExternalFileLoaderBase {
        private const string FileProtocolPrefix = "file:///private";
        
        private const string InboxFolderName = "Inbox";
        
        private MirrorFilesView _files;
        
        protected override void Awake() {
            base.Awake();
            _files = FindObjectOfType<MirrorFilesView>();
        }

        public void OnOpenWithUrl(string url) {
            print("OnOpenWithUrl: " + url);
            
            // Removing the file-protocol prefix and fixing the separators turns the URL into a
            // file system path.
            url = url.RemoveAtStart(FileProtocolPrefix);
            url = url.FixPathSeparators();

            string fileName = Path.GetFileName(url);
            string folderPath = Path.GetDirectoryName(url);
            
            string localFilePath = url;

            // Files in an Inbox folder are copied out and the originals deleted. Files anywhere
            // else are opened in place.
            if (folderPath.EndsWith(InboxFolderName)) {
                localFilePath = GetUniqueLocalFilePath(fileName);
                
                File.Copy(url, localFilePath);
                File.Delete(url);
            }
            
            _files.AddAndOpen(localFilePath);
        }
    }
}
