// Stands in for the New UI Widgets package (not to be had): ObservableList<T>, a list that raises
// OnCollectionChange when items are added, removed, replaced or reordered, and OnChange after any
// change, including a property change of an observed item (one that implements
// INotifyPropertyChanged). Between BeginUpdate and EndUpdate the events are held back and raised
// once at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace UIWidgets
{
    public class ObservableList<T> : IList<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly bool _observeItems;
        private int _updateLevel;
        private bool _changed;
        private bool _collectionChanged;

        public event Action OnChange;
        public event Action OnCollectionChange;

        public ObservableList(bool observeItems = true)
        {
            _observeItems = observeItems;
        }

        public ObservableList(IEnumerable<T> items, bool observeItems = true)
            : this(observeItems)
        {
            foreach (T item in items)
            {
                _items.Add(item);
                Observe(item);
            }
        }

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => _items[index];
            set
            {
                Unobserve(_items[index]);
                _items[index] = value;
                Observe(value);
                CollectionChanged();
            }
        }

        public void BeginUpdate()
        {
            _updateLevel++;
        }

        public void EndUpdate()
        {
            _updateLevel--;
            if (_updateLevel == 0)
            {
                RaiseEvents();
            }
        }

        public void Add(T item)
        {
            _items.Add(item);
            Observe(item);
            CollectionChanged();
        }

        public void AddRange(IEnumerable<T> items)
        {
            BeginUpdate();
            foreach (T item in items)
            {
                Add(item);
            }
            EndUpdate();
        }

        public void Insert(int index, T item)
        {
            _items.Insert(index, item);
            Observe(item);
            CollectionChanged();
        }

        public bool Remove(T item)
        {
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
            Unobserve(_items[index]);
            _items.RemoveAt(index);
            CollectionChanged();
        }

        public void RemoveRange(int index, int count)
        {
            for (int i = index; i < index + count; i++)
            {
                Unobserve(_items[i]);
            }
            _items.RemoveRange(index, count);
            CollectionChanged();
        }

        public void Clear()
        {
            foreach (T item in _items)
            {
                Unobserve(item);
            }
            _items.Clear();
            CollectionChanged();
        }

        public bool Contains(T item) => _items.Contains(item);

        public int IndexOf(T item) => _items.IndexOf(item);

        public int FindIndex(Predicate<T> match) => _items.FindIndex(match);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public void Sort(Comparison<T> comparison)
        {
            _items.Sort(comparison);
            CollectionChanged();
        }

        /// <summary>
        /// The index of the item in a list sorted by the comparison, or the bitwise complement of
        /// the index where it would be inserted, as List.BinarySearch answers.
        /// </summary>
        public int BinarySearch(T item, Comparison<T> comparison)
        {
            return _items.BinarySearch(item, Comparer<T>.Create(comparison));
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void Observe(T item)
        {
            if (_observeItems && item is INotifyPropertyChanged observable)
            {
                observable.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void Unobserve(T item)
        {
            if (_observeItems && item is INotifyPropertyChanged observable)
            {
                observable.PropertyChanged -= OnItemPropertyChanged;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _changed = true;
            if (_updateLevel == 0)
            {
                RaiseEvents();
            }
        }

        private void CollectionChanged()
        {
            _collectionChanged = true;
            _changed = true;
            if (_updateLevel == 0)
            {
                RaiseEvents();
            }
        }

        private void RaiseEvents()
        {
            bool collectionChanged = _collectionChanged;
            bool changed = _changed;
            _collectionChanged = false;
            _changed = false;
            if (collectionChanged)
            {
                OnCollectionChange?.Invoke();
            }
            if (changed)
            {
                OnChange?.Invoke();
            }
        }
    }
}
