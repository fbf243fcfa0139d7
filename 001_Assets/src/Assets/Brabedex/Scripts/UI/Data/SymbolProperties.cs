/*
 * Serializable settings for each symbol: the artboard size and an offset for artboard children.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Telriren.UnityUtils.Architecture;

namespace Assets.Brabedex.Scripts.UI.Data
{
    [JsonTypeName("SymbolProperties")]
    [System.Serializable]
    public class SymbolProperties
    {
        /// <summary>
        /// The initializer reads the configured default artboard size each time an object is
        /// constructed.
        /// </summary>
        public SerializableVector2 ArtboardSize = ResourcesSingleton<BrabedexConfig>.Instance.DefaultArtboardSize;
        public SerializableVector2 ArtboardChildrenOffset;
    }
}
