// Stands in for the New UI Widgets package (not to be had): ListViewCustom<TComponent, TItem>, a
// list view showing the items of its DataSource. It makes one component per item by instantiating
// DefaultItem (by default the first TComponent below Container, kept inactive as the template)
// into Container, sets its Index, hands it its item through SetData and lays the components out
// one after another (down, or across for a horizontal-only ScrollRect). It follows every change of
// the DataSource; while the list is inactive the update waits until it is enabled. Clicking an
// item selects it (with Multiple, a click on a selected item deselects it); the pointer
// highlights an item. The selection follows its items when the data changes; an item that is gone
// leaves it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ListViewCustom<TComponent, TItem> : ListViewBase
        where TComponent : ListViewItem
    {
        public TComponent DefaultItem;
        public float Spacing;

        public Color DefaultColor = Color.black;
        public Color DefaultBackgroundColor = Color.white;
        public Color HighlightedColor = Color.black;
        public Color HighlightedBackgroundColor = new Color(0.8f, 0.9f, 0.96f);
        public Color SelectedColor = Color.white;
        public Color SelectedBackgroundColor = new Color(0.2f, 0.33f, 0.89f);

        private readonly List<TComponent> _components = new List<TComponent>();
        private List<TItem> _selectedItems = new List<TItem>();
        private ObservableList<TItem> _dataSource;
        private bool _initialized;
        private bool _needUpdateView;
        private Vector3 _itemOrigin;

        public ObservableList<TItem> DataSource
        {
            get
            {
                Init();
                return _dataSource;
            }
            set => SetNewItems(value);
        }

        public List<TItem> SelectedItems => SelectedIndicies.Select(i => DataSource[i]).ToList();

        private bool IsHorizontal => ScrollRect != null && ScrollRect.horizontal && !ScrollRect.vertical;

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        private void OnEnable()
        {
            if (_needUpdateView)
            {
                UpdateView();
            }
        }

        private void Init()
        {
            if (_initialized)
            {
                return;
            }
            _initialized = true;
            InitDefaultItem();
            if (_dataSource == null)
            {
                SetNewItems(new ObservableList<TItem>());
            }
        }

        private void InitDefaultItem()
        {
            if (DefaultItem == null)
            {
                DefaultItem = Container.GetComponentInChildren<TComponent>(true);
            }
            if (DefaultItem != null && _components.Count == 0)
            {
                DefaultItem.gameObject.SetActive(false);
                _itemOrigin = DefaultItem.transform.localPosition;
            }
        }

        protected void SetNewItems(ObservableList<TItem> items)
        {
            Init();
            if (_dataSource != null)
            {
                _dataSource.OnChange -= OnDataSourceChange;
            }
            _dataSource = items;
            _dataSource.OnChange += OnDataSourceChange;
            OnDataSourceChange();
        }

        public int Add(TItem item)
        {
            DataSource.Add(item);
            return DataSource.Count - 1;
        }

        public void Clear()
        {
            DataSource.Clear();
        }

        protected virtual void SetData(TComponent component, TItem item)
        {
        }

        protected virtual void DefaultColoring(TComponent component)
        {
            component.ApplyColoring(DefaultColor, DefaultBackgroundColor);
        }

        protected virtual void HighlightColoring(TComponent component)
        {
            component.ApplyColoring(HighlightedColor, HighlightedBackgroundColor);
        }

        protected virtual void SelectColoring(TComponent component)
        {
            component.ApplyColoring(SelectedColor, SelectedBackgroundColor);
        }

        /// <summary>
        /// Where a selected item is after a change of the data; -1 when it is gone.
        /// </summary>
        protected virtual int IndexOfItem(TItem item)
        {
            return _dataSource.IndexOf(item);
        }

        public List<TComponent> GetVisibleComponents()
        {
            return _components.Where(c => c.gameObject.activeSelf).ToList();
        }

        public float GetDefaultItemHeight()
        {
            Init();
            return DefaultItem.RectTransform.rect.height;
        }

        public float GetItemSpacingY()
        {
            return IsHorizontal ? 0 : Spacing;
        }

        /// <summary>
        /// Scrolls the least that shows the whole item.
        /// </summary>
        public override void ScrollTo(int index)
        {
            Init();
            if (ScrollRect == null || DefaultItem == null)
            {
                return;
            }
            float itemStart = index * ItemStep;
            float itemEnd = itemStart + ItemSize;
            RectTransform viewport = ScrollRect.viewport != null ? ScrollRect.viewport : (RectTransform)ScrollRect.transform;
            float viewSize = IsHorizontal ? viewport.rect.width : viewport.rect.height;
            float position = GetScrollValue();
            if (itemStart < position)
            {
                SetScrollValue(itemStart, false);
            }
            else if (itemEnd > position + viewSize)
            {
                SetScrollValue(itemEnd - viewSize, false);
            }
        }

        /// <summary>
        /// The distance the content is scrolled from its start, in the list's direction.
        /// </summary>
        public void SetScrollValue(float value, bool callScrollUpdate)
        {
            RectTransform content = ScrollRect.content;
            Vector2 position = content.anchoredPosition;
            if (IsHorizontal)
            {
                position.x = -value;
            }
            else
            {
                position.y = value;
            }
            content.anchoredPosition = position;
            if (callScrollUpdate)
            {
                ScrollUpdate();
            }
        }

        public void ScrollUpdate()
        {
            UpdateView();
        }

        protected override ListViewItem GetItemComponent(int index)
        {
            return index >= 0 && index < _components.Count && _components[index].gameObject.activeSelf
                ? _components[index]
                : null;
        }

        protected override bool HasItem(int index)
        {
            return index >= 0 && index < DataSource.Count;
        }

        protected override void SelectionChanged(int index)
        {
            _selectedItems = SelectedItems;
            if (GetItemComponent(index) is TComponent component)
            {
                Coloring(component);
            }
        }

        private float ItemSize => IsHorizontal ? DefaultItem.RectTransform.rect.width : DefaultItem.RectTransform.rect.height;

        private float ItemStep => ItemSize + Spacing;

        private float GetScrollValue()
        {
            Vector2 position = ScrollRect.content.anchoredPosition;
            return IsHorizontal ? -position.x : position.y;
        }

        private void OnDataSourceChange()
        {
            var indices = new List<int>();
            foreach (TItem item in _selectedItems)
            {
                int index = IndexOfItem(item);
                if (index >= 0 && !indices.Contains(index))
                {
                    indices.Add(index);
                }
            }
            ResetSelection(indices);
            _selectedItems = SelectedItems;
            UpdateView();
        }

        private void UpdateView()
        {
            if (!gameObject.activeInHierarchy)
            {
                _needUpdateView = true;
                return;
            }
            _needUpdateView = false;
            InitDefaultItem();
            if (DefaultItem == null)
            {
                return;
            }
            // This stub creates and keeps one component for every item in the data source, unlike
            // New UI Widgets, whose list view makes components only for the items in view and
            // reuses them as the list scrolls.
            while (_components.Count < _dataSource.Count)
            {
                _components.Add(CreateComponent());
            }
            float step = ItemStep;
            for (int i = 0; i < _components.Count; i++)
            {
                TComponent component = _components[i];
                bool isUsed = i < _dataSource.Count;
                component.gameObject.SetActive(isUsed);
                if (isUsed)
                {
                    component.Index = i;
                    component.transform.localPosition = IsHorizontal
                        ? _itemOrigin + new Vector3(i * step, 0, 0)
                        : _itemOrigin - new Vector3(0, i * step, 0);
                    SetData(component, _dataSource[i]);
                    Coloring(component);
                }
            }
            // The content of a ScrollRect grows with the items; a list that is its own container keeps its size.
            if (Container != transform && Container is RectTransform container)
            {
                float size = Mathf.Max(0, _dataSource.Count * step - Spacing);
                container.SetSizeWithCurrentAnchors(
                    IsHorizontal ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical, size);
            }
        }

        private TComponent CreateComponent()
        {
            TComponent component = Instantiate(DefaultItem, Container);
            component.Click += OnItemClick;
            component.PointerEnter += OnItemPointerEnter;
            component.PointerExit += OnItemPointerExit;
            return component;
        }

        private void Coloring(TComponent component)
        {
            if (IsSelected(component.Index))
            {
                SelectColoring(component);
            }
            else
            {
                DefaultColoring(component);
            }
        }

        private void OnItemClick(ListViewItem item)
        {
            if (Multiple && IsSelected(item.Index))
            {
                Deselect(item.Index);
            }
            else
            {
                Select(item.Index);
            }
        }

        private void OnItemPointerEnter(ListViewItem item)
        {
            if (!IsSelected(item.Index))
            {
                HighlightColoring((TComponent)item);
            }
        }

        private void OnItemPointerExit(ListViewItem item)
        {
            Coloring((TComponent)item);
        }
    }
}
