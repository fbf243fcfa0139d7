using System;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Brabedex.Scripts.Serialization.Media
{
    /// <summary>
    /// What is saved of one media resource: where it came from, the name of its working copy in
    /// the resources folder, the name shown for it and the write time of the working copy.
    /// </summary>
    [Serializable]
    [JsonTypeName("MediaResource")]
    public class MediaResourceData
    {
        public string OriginalPath;
        public string ResourceFileName;
        public string DisplayName;
        public DateTime? LastWriteTimeUTC;

        /// <summary>
        /// A file from outside: its working copy gets a new unique name with the same extension.
        /// </summary>
        public static MediaResourceData NewResource(MediaManager manager, string originalPath, string displayName = null)
        {
            return new MediaResourceData
            {
                OriginalPath = originalPath,
                ResourceFileName = manager.CreateUniqueName(System.IO.Path.GetExtension(originalPath)),
                DisplayName = displayName ?? System.IO.Path.GetFileName(originalPath)
            };
        }

        /// <summary>
        /// A file of a sync import, whose working copy name is given by the layer it belongs to.
        /// </summary>
        public static MediaResourceData NewSketchResource(MediaManager manager, string originalPath, string displayName, string resourceFileName)
        {
            return new MediaResourceData
            {
                OriginalPath = originalPath,
                ResourceFileName = resourceFileName,
                DisplayName = displayName
            };
        }

        /// <summary>
        /// A file that was written straight into the resources folder and has no original elsewhere.
        /// </summary>
        public static MediaResourceData InternalResource(string path)
        {
            return InternalResourceFromExistingFile(path, System.IO.Path.GetFileName(path));
        }

        public static MediaResourceData InternalResourceFromExistingFile(string path, string displayName)
        {
            return new MediaResourceData
            {
                OriginalPath = path,
                ResourceFileName = System.IO.Path.GetFileName(path),
                DisplayName = displayName
            };
        }
    }
}
