/*
 * A stack of freed objects: New hands back the one freed last and never creates one itself.
 * Stack.Pop throws on an empty pool, so check IsEmpty first.
 */
using System.Collections.Generic;

namespace Mokus2D.Data
{
    // Keeps freed objects for use again.
    public class Pool<T>
    {
        private readonly Stack<T> _items = new Stack<T>();

        public bool IsEmpty
        {
            get { return _items.Count == 0; }
        }

        public T New()
        {
            return _items.Pop();
        }

        public void Free(T item)
        {
            _items.Push(item);
        }

        public void Clear()
        {
            _items.Clear();
        }
    }
}
