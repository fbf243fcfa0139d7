using System;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Brabedex.Scripts.Serialization.Media
{
    /// <summary>
    /// Media of copied items, with the resources folder of the window they were copied from, so
    /// another window can take the working copies from there.
    /// </summary>
    [Serializable]
    [JsonTypeName("CopyMedia")]
    public class CopyMediaData : MediaData
    {
        public string MediaFolder;

        public CopyMediaData(string mediaFolder)
        {
            MediaFolder = mediaFolder;
        }
    }
}
