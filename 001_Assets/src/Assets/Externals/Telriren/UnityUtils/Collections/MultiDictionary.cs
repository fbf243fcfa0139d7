/*
 * Keeps one list per key: Add makes the list on a key's first value, and Remove drops the key once
 * its list is empty, so IsEmpty means no values at all. Entries flattens the lists into key and
 * value pairs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Externals.Telriren.UnityUtils.Collections
{
    // Several values under one key. Enumerated, it gives each key with its values; Entries gives each
    // key and value pair.
    public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, List<TValue>>>
    {
        private readonly Dictionary<TKey, List<TValue>> _values = new Dictionary<TKey, List<TValue>>();

        public bool IsEmpty
        {
            get { return _values.Count == 0; }
        }

        public void Add(TKey key, TValue value)
        {
            if (!_values.TryGetValue(key, out List<TValue> values))
            {
                values = new List<TValue>();
                _values.Add(key, values);
            }
            // Duplicates are kept: adding (k, v) twice stores v twice under k.
            values.Add(value);
        }

        public void Remove(TKey key, TValue value)
        {
            // Removes one occurrence only: with [a, a] under k, Remove(k, a) leaves [a] and keeps
            // the key. An absent key or value changes nothing.
            if (_values.TryGetValue(key, out List<TValue> values) && values.Remove(value) && values.Count == 0)
            {
                _values.Remove(key);
            }
        }

        public void Clear()
        {
            _values.Clear();
        }

        public IEnumerable<KeyValuePair<TKey, TValue>> Entries()
        {
            // Evaluated lazily, so the pairs reflect the dictionary as it is at the moment they
            // are enumerated.
            return _values.SelectMany(p => p.Value.Select(v => new KeyValuePair<TKey, TValue>(p.Key, v)));
        }

        public IEnumerator<KeyValuePair<TKey, List<TValue>>> GetEnumerator()
        {
            // Yields the stored lists themselves, so changing them changes the dictionary without
            // going through Add or Remove.
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
