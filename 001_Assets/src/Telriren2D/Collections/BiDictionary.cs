using System.Collections.Generic;

namespace Telriren2D.Collections
{
    // Pairs kept in both directions: a value by its key and a key by its value.
    public class BiDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();
        private readonly Dictionary<TValue, TKey> _keys = new Dictionary<TValue, TKey>();

        public TValue this[TKey key]
        {
            get { return _values[key]; }
        }

        public void Add(TKey key, TValue value)
        {
            _values.Add(key, value);
            _keys.Add(value, key);
        }

        public TKey GetKey(TValue value)
        {
            return _keys[value];
        }
    }
}
