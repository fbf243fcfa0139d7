using System;
using System.Collections.Generic;

namespace UnitySystem
{
    // A list kept in the order of a key that is selected from each element.
    public class SortedList<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly Comparison<T> _comparison;

        public SortedList(Comparison<T> comparison)
        {
            _comparison = comparison;
        }

        public static SortedList<T> Create<TKey>(Comparison<TKey> comparison, Func<T, TKey> selector)
        {
            return new SortedList<T>((a, b) => comparison(selector(a), selector(b)));
        }

        public int Count => _items.Count;

        public T this[int index] => _items[index];

        public void Add(T item)
        {
            _items.Insert(GetInsertIndex(item), item);
        }

        public bool Remove(T item)
        {
            return _items.Remove(item);
        }

        // The index of the first element that is not less than the item.
        public int GetInsertIndex(T item)
        {
            int low = 0;
            int high = _items.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (_comparison(_items[middle], item) < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            return low;
        }
    }
}
