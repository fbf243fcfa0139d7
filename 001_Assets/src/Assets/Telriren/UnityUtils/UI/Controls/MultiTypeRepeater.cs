using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI.Controls
{
    // Shows a list of data elements with views of several types: GetItemType chooses the view
    // type of each element and the Pool holds a prefab of every type.
    public abstract class MultiTypeRepeater<TData, TItem> : RectTransformBehaviour
        where TItem : Component, IDataComponent<TData>
    {
        private List<TData> _data = new List<TData>();

        protected PrefabsPool<TItem> Pool { get; } = new PrefabsPool<TItem>();

        protected abstract TItem DefaultItem { get; }

        public List<TData> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                RefreshRepeater();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (DefaultItem != null)
            {
                Pool.AddPrefab(DefaultItem);
            }
        }

        protected virtual Type GetItemType(TData data)
        {
            return DefaultItem.GetType();
        }

        protected void RefreshRepeater()
        {
            Pool.ReleaseAll();
            foreach (TData element in _data)
            {
                TItem item = Pool.Get(GetItemType(element));
                item.transform.SetAsLastSibling();
                item.Data = element;
            }
        }
    }
}
