/*
 * Keeps two parallel lists, the items and the keys the selector gave them, at the same indices;
 * every change goes to both, so key i belongs to item i. The key is read once, on Add, and never
 * again, so an item whose key later changes keeps its old place. Lookup and removal go by the
 * item's own equality, not by its key.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mokus2D.Visual.Data
{
    // A list kept in the order of a key that the selector reads from each item when it is added; items
    // with equal keys keep the order in which they came. The order is the keys', so items can't be put
    // at a given index.
    public class SelectorSortedList<T, TKey> : IList<T> where TKey : IComparable<TKey>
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

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
            set { throw new NotSupportedException("The items of a sorted list are placed by their keys"); }
        }

        public void Add(T item)
        {
            TKey key = _selector(item);
            // The new item goes after the last key that is not greater than its own. With keys 1,
            // 2, 2, 5 and a new 2, FindLastIndex gives 2 and the item goes to index 3, after the
            // other 2s. When no key is smaller or equal, the result is -1, so the item goes first.
            int index = _keys.FindLastIndex(k => k.CompareTo(key) <= 0) + 1;
            _items.Insert(index, item);
            _keys.Insert(index, key);
        }

        public bool Remove(T item)
        {
            // Only the first item equal to the given one is removed, together with its key at the
            // same index.
            int index = _items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            _keys.RemoveAt(index);
        }

        public void Clear()
        {
            _items.Clear();
            _keys.Clear();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException("The items of a sorted list are placed by their keys");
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
