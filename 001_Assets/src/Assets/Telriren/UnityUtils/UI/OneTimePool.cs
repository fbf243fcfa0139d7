using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Telriren.UnityUtils.UI
{
    // Copies of a prefab for a view that is filled anew on each refresh: the refresh takes items
    // with Get, which reuses the copies in their order and makes new ones when they run out, and
    // ends with HideRedundantItems, which hides the copies that it didn't take. Until the next
    // refresh starts, the pool lists the items that the last one took.
    public class OneTimePool<T> : IEnumerable<T> where T : Component
    {
        private readonly T _prefab;
        private readonly Transform _parent;
        private readonly Action<T> _onCreate;
        private readonly Action<T> _onHide;
        private readonly List<T> _items = new List<T>();
        private int _used;
        private bool _isRefreshEnded = true;

        public OneTimePool(T prefab, Transform parent, Action<T> onCreate = null, Action<T> onHide = null)
        {
            _prefab = prefab;
            _parent = parent != null ? parent : prefab.transform.parent;
            _onCreate = onCreate;
            _onHide = onHide;
        }

        public int Count => _used;

        public bool IsEmpty => _used == 0;

        public T this[int index] => _items.GetRange(0, _used)[index];

        public T Get()
        {
            if (_isRefreshEnded)
            {
                _used = 0;
                _isRefreshEnded = false;
            }

            if (_used == _items.Count)
            {
                T item = Object.Instantiate(_prefab, _parent, false);
                _items.Add(item);
                _onCreate?.Invoke(item);
            }

            T result = _items[_used];
            result.gameObject.SetActive(true);
            _used++;
            return result;
        }

        public void HideRedundantItems()
        {
            if (_isRefreshEnded)
            {
                _used = 0;
            }

            for (int i = _used; i < _items.Count; i++)
            {
                if (_items[i].gameObject.activeSelf)
                {
                    _items[i].gameObject.SetActive(false);
                    _onHide?.Invoke(_items[i]);
                }
            }

            _isRefreshEnded = true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetRange(0, _used).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
