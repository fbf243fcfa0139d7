/*
 * Serializable container mapping string keys to MirrorFile entries, written under the JSON type
 * name BrabedexFilesData.
 */
using Assets.Brabedex.Scripts.Serialization.Json;
using Brabedex.Scripts.PreviewApp.FilesList;
using System.Collections.Generic;

namespace Brabedex.Scripts.MirrorApp.FilesList
{
    [JsonTypeName("BrabedexFilesData")]
    public class MirrorFilesData
    {
        public readonly Dictionary<string, MirrorFile> Files = new Dictionary<string, MirrorFile>();
    }
}
