/*
 * Holds a document's resource entries in a list that starts empty rather than null; Add appends in
 * call order and keeps duplicates.
 */
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Brabedex.Scripts.Serialization.Media
{
    /// <summary>
    /// The media resources of a document
    /// </summary>
    [Serializable]
    [JsonTypeName("Media")]
    public class MediaData
    {
        public List<MediaResourceData> Resources = new List<MediaResourceData>();

        public void Add(MediaResourceData resource)
        {
            Resources.Add(resource);
        }
    }
}
