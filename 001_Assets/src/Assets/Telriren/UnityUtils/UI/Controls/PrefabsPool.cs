using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Telriren.UnityUtils.UI.Controls
{
    // Copies of prefabs, one prefab a type. Get takes a free copy of a type or makes a new one
    // beside its prefab; ReleaseAll hides every copy in use and frees it.
    public class PrefabsPool<T> where T : Component
    {
        private readonly Dictionary<Type, T> _prefabs = new Dictionary<Type, T>();
        private readonly Dictionary<Type, Stack<T>> _free = new Dictionary<Type, Stack<T>>();
        private readonly List<T> _used = new List<T>();

        public void AddPrefab(T prefab)
        {
            prefab.gameObject.SetActive(false);
            _prefabs[prefab.GetType()] = prefab;
            _free[prefab.GetType()] = new Stack<T>();
        }

        public T Get(Type type)
        {
            Stack<T> free = _free[type];
            T result;
            if (free.Count > 0)
            {
                result = free.Pop();
            }
            else
            {
                T prefab = _prefabs[type];
                result = Object.Instantiate(prefab, prefab.transform.parent, false);
            }

            result.gameObject.SetActive(true);
            _used.Add(result);
            return result;
        }

        public void ReleaseAll()
        {
            foreach (T item in _used)
            {
                item.gameObject.SetActive(false);
                _free[item.GetType()].Push(item);
            }

            _used.Clear();
        }
    }
}
