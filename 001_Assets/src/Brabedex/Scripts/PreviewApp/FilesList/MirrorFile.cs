/*
 * One project file in the saved list: its path, a lazily created FileInfo, and the time it was
 * last opened. The FileInfo is left out of serialization and is rebuilt from the path on first
 * use. ChangedTime refreshes it so the write time is read from disk each time. The shared Loading
 * instance has no path and is used as the placeholder entry in the list.
 */
using System;
using FullSerializer;
using Assets.Brabedex.Scripts.Serialization.Json;
using System.IO;

namespace Brabedex.Scripts.PreviewApp.FilesList {
    [JsonTypeName("MirrorFile")]
    public class MirrorFile {
        public readonly string FilePath;
        [fsIgnore] 
        private FileInfo _fileInfo;

        public static readonly MirrorFile Loading = new MirrorFile();
        
        public MirrorFile(string filePath) {
            FilePath = filePath;
        }

        private MirrorFile() { }
        
        public DateTime ChangedTime {
            get {
                FileInfo.Refresh();
                return FileInfo.LastWriteTime;
            }
        }
        
        public FileInfo FileInfo {
            get {
                if (_fileInfo == null) {
                    _fileInfo = new FileInfo(FilePath);
                }

                return _fileInfo;
            }
        }

        public string FileName => Path.GetFileName(FilePath);
        public string FileNameWithoutExtension =>
            Path.GetFileNameWithoutExtension(FilePath);

        public bool Exists => File.Exists(FilePath);
        
        public DateTime? LastUsed;

        public void ChangeOpenDate() {
            LastUsed = DateTime.Now;
        }
    }
}
