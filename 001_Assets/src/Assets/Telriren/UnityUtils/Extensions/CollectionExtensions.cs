/*
 * Extension helpers for lists, sequences, dictionaries and sorted lists. They cover emptiness and
 * membership tests, wraparound indexing, reverse iteration, removal shortcuts, finding the element
 * with the smallest or largest key, and looking up neighbours by key in a SortedList. All MinBy
 * and MaxBy overloads go through SelectBest, which returns the winning element with its index and
 * key value. GetNext and GetPrevious share GetInsertIndex, a binary search over the sorted keys.
 */
using System;
using System.Collections.Generic;

namespace Assets.Telriren.UnityUtils.Extensions
{
    public static class CollectionExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            // Known counts are checked first so the items are not enumerated.
            if (items is ICollection<T> collection)
            {
                return collection.Count == 0;
            }
            if (items is IReadOnlyCollection<T> readOnlyCollection)
            {
                return readOnlyCollection.Count == 0;
            }
            // A lazy sequence is advanced by one item at most, and its enumerator is then
            // disposed.
            using (var enumerator = items.GetEnumerator())
            {
                return !enumerator.MoveNext();
            }
        }

        public static T First<T>(this IList<T> list)
        {
            // Indexes directly, so an empty list throws.
            return list[0];
        }

        public static T Last<T>(this IList<T> list)
        {
            return list[list.Count - 1];
        }

        public static T CircleGet<T>(this IList<T> list, int index)
        {
            int count = list.Count;
            // C#'s % keeps the sign of the dividend, so adding count and taking % again maps
            // negative indexes into range. With count 5, index -1 gives (-1 + 5) % 5 = 4, and
            // index 7 gives (2 + 5) % 5 = 2. An empty list divides by zero and throws.
            return list[(index % count + count) % count];
        }

        public static int IndexOf<T>(this T[] array, T item)
        {
            return Array.IndexOf(array, item);
        }

        public static bool Contains<T>(this IList<T> list, T item)
        {
            return list.IndexOf(item) >= 0;
        }

        public static bool Contains<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return true;
                }
            }
            return false;
        }

        public static T FindAny<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return item;
                }
            }
            // A miss returns default(T), which looks the same as a match whose value is the
            // default, such as 0 or null.
            return default(T);
        }

        public static IEnumerable<T> ReverseForEach<T>(this IList<T> list)
        {
            // Reads by index as the caller iterates, so the caller can remove the item just
            // returned without skipping the next one.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                yield return list[i];
            }
        }

        public static void ReverseEach<T>(this IList<T> list, Action<T> action)
        {
            // Going backwards lets the action remove the current item without skipping any other.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                action(list[i]);
            }
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || items.IsEmpty();
        }

        // Removes every element that matches.
        public static void Remove<T>(this List<T> list, Func<T, bool> predicate)
        {
            // The Func is wrapped in a lambda because RemoveAll takes a Predicate<T>.
            list.RemoveAll(item => predicate(item));
        }

        public static void RemoveLast<T>(this IList<T> list)
        {
            // Throws on an empty list.
            list.RemoveAt(list.Count - 1);
        }

        public static void RemoveLast<T>(this List<T> list, int count)
        {
            // Example: in a list of 5, count 2 removes indexes 3 and 4. A count larger than the
            // list throws.
            list.RemoveRange(list.Count - count, count);
        }

        public static ElementIndexValue<T, TValue> MinBy<T, TValue>(this List<T> list, Func<T, TValue> selector)
        {
            // The List overloads unwrap the result with .Value, so an empty list throws
            // InvalidOperationException. The IEnumerable overloads return null instead.
            return list.SelectBest(selector, Comparer<TValue>.Default, -1).Value;
        }

        public static ElementIndexValue<T, TValue>? MinBy<T, TValue>(this IEnumerable<T> items, Func<T, TValue> selector)
        {
            return items.SelectBest(selector, Comparer<TValue>.Default, -1);
        }

        public static ElementIndexValue<T, TValue> MaxBy<T, TValue>(this List<T> list, Func<T, TValue> selector)
        {
            return list.SelectBest(selector, Comparer<TValue>.Default, 1).Value;
        }

        public static ElementIndexValue<T, TValue>? MaxBy<T, TValue>(this IEnumerable<T> items, Func<T, TValue> selector)
        {
            return items.SelectBest(selector, Comparer<TValue>.Default, 1);
        }

        public static ElementIndexValue<T, TValue>? MaxBy<T, TValue>(this IEnumerable<T> items, Func<T, TValue> selector, IComparer<TValue> comparer)
        {
            return items.SelectBest(selector, comparer, 1);
        }

        private static ElementIndexValue<T, TValue>? SelectBest<T, TValue>(this IEnumerable<T> items, Func<T, TValue> selector, IComparer<TValue> comparer, int sign)
        {
            ElementIndexValue<T, TValue>? best = null;
            int index = 0;
            foreach (var item in items)
            {
                var value = selector(item);
                // The first item always replaces null. After that only a strictly better value
                // replaces best, so on ties the earliest element stays. sign reverses the
                // comparison: -1 for MinBy, 1 for MaxBy. Example: values 3, 1, 1 with sign -1
                // select index 1, value 1.
                if (best == null || comparer.Compare(value, best.Value.Value) * sign > 0)
                {
                    best = new ElementIndexValue<T, TValue>(item, index, value);
                }
                index++;
            }
            return best;
        }

        // The value under the key, or the default value without one.
        public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static TValue GetNext<TKey, TValue>(this SortedList<TKey, TValue> list, TKey key)
        {
            int index = list.GetInsertIndex(key);
            // The insert index is the first key not less than key; an exact match is stepped over,
            // so the result comes strictly after key. With keys 10, 20, 30 and key 20, index 1
            // becomes 2 and returns the value under 30. Key 25 gives index 2 directly. Past the
            // end returns default.
            if (index < list.Count && list.Comparer.Compare(list.Keys[index], key) == 0)
            {
                index++;
            }
            return index < list.Count ? list.Values[index] : default(TValue);
        }

        public static TValue GetPrevious<TKey, TValue>(this SortedList<TKey, TValue> list, TKey key)
        {
            // One below the first key not less than key, so the result comes strictly before key.
            // With keys 10, 20, 30 and key 20, index 0 returns the value under 10. Key 5 gives -1
            // and returns default.
            int index = list.GetInsertIndex(key) - 1;
            return index >= 0 ? list.Values[index] : default(TValue);
        }

        public static int GetInsertIndex<TKey, TValue>(this SortedList<TKey, TValue> list, TKey key)
        {
            int low = 0;
            int high = list.Count;
            while (low < high)
            {
                // Lower-bound search: the range low..high always contains the first index whose
                // key is not less than key. The search ends at Count when every key is smaller.
                int middle = (low + high) / 2;
                if (list.Comparer.Compare(list.Keys[middle], key) < 0)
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
