using System;
using System.Collections.Generic;

namespace Mokus2D.Collections
{
    // A dictionary that makes a missing value with its factory when asked for it by GetOrCreate.
    public class FactoryDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private readonly Func<TKey, TValue> _factory;

        public FactoryDictionary(Func<TKey, TValue> factory)
        {
            _factory = factory;
        }

        public TValue GetOrCreate(TKey key)
        {
            if (!TryGetValue(key, out TValue value))
            {
                value = _factory(key);
                Add(key, value);
            }
            return value;
        }
    }
}
