using System;
using System.Collections;
using System.Collections.Generic;

namespace Mokus2D.Visual.Data
{
    // A list kept in the order of a key that the selector reads from each item when it is added; items
    // with equal keys keep the order in which they came.
    public class SelectorSortedList<T, TKey> : IEnumerable<T> where TKey : IComparable<TKey>
    {
        private readonly Func<T, TKey> _selector;
        private readonly List<T> _items = new List<T>();
        private readonly List<TKey> _keys = new List<TKey>();

        public SelectorSortedList(Func<T, TKey> selector)
        {
            _selector = selector;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(T item)
        {
            TKey key = _selector(item);
            int index = _keys.FindLastIndex(k => k.CompareTo(key) <= 0) + 1;
            _items.Insert(index, item);
            _keys.Insert(index, key);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
