/*
 * Caches animated property values per item and property name, keeping one shared dictionary for
 * all artboards and one per item name for every other item.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Mokus2D.Collections;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class AnimatedPropertiesValuesCache
    {
        /// <summary>
        /// Each name's inner dictionary is created on first lookup through the factory passed here.
        /// </summary>
        private readonly FactoryDictionary<string, Dictionary<string, object>> _values = new FactoryDictionary<string, Dictionary<string, object>>(k => new Dictionary<string, object>());
        private readonly Dictionary<string, object> _artboardValues = new Dictionary<string, object>();

        public void SetValue(ItemBase item, string propertyName, object value)
        {
            GetDictionary(item)[propertyName] = value;
        }

        public object GetValue(ItemBase item, string propertyName)
        {
            return GetDictionary(item).TryGetValue(propertyName);
        }

        public void Clear()
        {
            _values.Clear();
            _artboardValues.Clear();
        }

        private Dictionary<string, object> GetDictionary(ItemBase item)
        {
            // Non-artboard items are keyed only by ItemName, so two items with the same name share
            // one dictionary, while every artboard shares _artboardValues whatever its name.
            return item.ItemType == ItemType.Artboard ? _artboardValues : _values.GetOrCreate(item.ItemName);
        }
    }
}
