// Stands in for the New UI Widgets package (not to be had): ListViewBase, the selection of a list
// view by index. Select and Deselect raise OnSelect/OnDeselect (with the item's component, when it
// is shown) and OnSelectObject/OnDeselectObject. Without Multiple, selecting an index first
// deselects the others, also when it is selected already. An index that is no row of the list's
// data (as an unused row component left from longer data still holds) is not selected.
// SelectedIndex is the last selected index, or -1; setting -1 deselects all.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ListViewBaseEvent : UnityEvent<int, ListViewItem>
    {
    }

    public class ListViewEvent : UnityEvent<int>
    {
    }

    public abstract class ListViewBase : MonoBehaviour
    {
        private readonly List<int> _selectedIndices = new List<int>();

        [SerializeField] private Transform _container;
        [SerializeField] private ScrollRect _scrollRect;

        public bool Multiple;

        public ListViewBaseEvent OnSelect = new ListViewBaseEvent();
        public ListViewBaseEvent OnDeselect = new ListViewBaseEvent();
        public ListViewEvent OnSelectObject = new ListViewEvent();
        public ListViewEvent OnDeselectObject = new ListViewEvent();

        public int SelectedIndex
        {
            get => _selectedIndices.Count > 0 ? _selectedIndices[_selectedIndices.Count - 1] : -1;
            set
            {
                if (value == -1)
                {
                    foreach (int index in SelectedIndicies)
                    {
                        Deselect(index);
                    }
                }
                else
                {
                    Select(value);
                }
            }
        }

        public List<int> SelectedIndicies => new List<int>(_selectedIndices);

        /// <summary>
        /// By default the first ScrollRect on or below the list.
        /// </summary>
        public ScrollRect ScrollRect
        {
            get
            {
                if (_scrollRect == null)
                {
                    _scrollRect = GetComponentInChildren<ScrollRect>(true);
                }
                return _scrollRect;
            }
            set => _scrollRect = value;
        }

        /// <summary>
        /// Where the item components go: by default the ScrollRect's content, else the list itself.
        /// </summary>
        public Transform Container
        {
            get
            {
                if (_container == null)
                {
                    _container = ScrollRect != null && ScrollRect.content != null ? ScrollRect.content : transform;
                }
                return _container;
            }
            set => _container = value;
        }

        protected virtual void Awake()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        public ScrollRect GetScrollRect()
        {
            return ScrollRect;
        }

        public bool IsSelected(int index)
        {
            return _selectedIndices.Contains(index);
        }

        public void Select(int index)
        {
            if (!HasItem(index))
            {
                return;
            }
            if (!Multiple)
            {
                foreach (int selected in SelectedIndicies)
                {
                    if (selected != index)
                    {
                        Deselect(selected);
                    }
                }
            }
            if (IsSelected(index))
            {
                return;
            }
            _selectedIndices.Add(index);
            SelectionChanged(index);
            OnSelect.Invoke(index, GetItemComponent(index));
            OnSelectObject.Invoke(index);
        }

        public void Deselect(int index)
        {
            if (!_selectedIndices.Remove(index))
            {
                return;
            }
            SelectionChanged(index);
            OnDeselect.Invoke(index, GetItemComponent(index));
            OnDeselectObject.Invoke(index);
        }

        public abstract void ScrollTo(int index);

        /// <summary>
        /// Replaces the selection without raising events, as when the data changes under it.
        /// </summary>
        protected void ResetSelection(List<int> indices)
        {
            _selectedIndices.Clear();
            _selectedIndices.AddRange(indices);
        }

        protected abstract ListViewItem GetItemComponent(int index);

        protected abstract bool HasItem(int index);

        protected abstract void SelectionChanged(int index);
    }
}
