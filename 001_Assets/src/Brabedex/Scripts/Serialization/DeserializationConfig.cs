using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols;

namespace Brabedex.Scripts.Serialization
{
    public class DeserializationConfig
    {
        public bool RestoreId = true;
        public bool RestorePositionInArtboard;
        public readonly HashSet<string> IgnoredProperties = new HashSet<string>();
        public readonly Dictionary<string, Artboard> DeserializedArtboards = new Dictionary<string, Artboard>();

        private readonly Dictionary<string, ItemBase> _existingItems;

        public DeserializationConfig()
        {
        }

        public DeserializationConfig(Dictionary<string, ItemBase> existingItems)
        {
            _existingItems = existingItems;
        }

        public void IgnoreProperty(ItemProperty property)
        {
            IgnoredProperties.Add(property.ToString());
        }

        public void AddArtboard(string name, Artboard artboard)
        {
            DeserializedArtboards[name] = artboard;
        }

        /// <summary>
        /// Reuses the existing item of the same name when it matches the data, and takes it out of
        /// the existing items, so what is left there afterwards is redundant.
        /// </summary>
        public virtual ItemBase CreateItem(Symbol symbol, ItemBaseData data)
        {
            if (_existingItems == null || data.Name == null || !_existingItems.TryGetValue(data.Name, out var item))
                return null;
            if (!data.ItemMatches(symbol, item))
                return null;
            _existingItems.Remove(data.Name);
            return item;
        }
    }
}
