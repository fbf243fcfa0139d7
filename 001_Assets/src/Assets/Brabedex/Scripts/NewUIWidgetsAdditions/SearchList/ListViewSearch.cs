/*
 * A search box over a list view: the list view shows the items of DataSource that contain the
 * text of the Input field, and follows every change of DataSource.
 */
using System.Linq;
using Assets.Telriren.UnityUtils.UI;
using UIWidgets;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.NewUIWidgetsAdditions.SearchList
{
    public abstract class ListViewSearch<TComponent, TItem> : RectTransformBehaviour
        where TComponent : ListViewItem
    {
        /// <summary>
        /// Starts as an empty list, so Awake can subscribe before any DataSource is assigned.
        /// </summary>
        private ObservableList<TItem> _dataSource = new ObservableList<TItem>();
        private ListViewCustom<TComponent, TItem> _listView;
        private bool _isChanging;
        private bool _changedAgain;

        protected InputField Input { get; private set; }

        /// <summary>
        /// Resolved on first use and then kept.
        /// </summary>
        protected ListViewCustom<TComponent, TItem> ListView => _listView ?? (_listView = GetListView());

        public ObservableList<TItem> DataSource
        {
            get { return _dataSource; }
            set
            {
                // Moves the change subscription from the old list to the new one, then refreshes
                // once, so the list view shows the new items at once.
                _dataSource.OnChange -= OnDataSourceChanged;
                _dataSource = value;
                _dataSource.OnChange += OnDataSourceChanged;
                OnDataSourceChanged();
            }
        }

        protected abstract ListViewCustom<TComponent, TItem> GetListView();

        protected abstract bool ContainsSearchTerm(TItem item, string searchTerm);

        protected override void Awake()
        {
            base.Awake();
            Input = GetComponentInChildren<InputField>(true);
            // Each edit of the search text refilters the whole source.
            Input.onValueChanged.AddListener(text => Refresh());
            _dataSource.OnChange += OnDataSourceChanged;
        }

        public virtual int Add(TItem item)
        {
            DataSource.Add(item);
            // Returns the index in DataSource, not in the filtered view: adding to a source of
            // three returns 3 even when the filter hides the new item.
            return DataSource.Count - 1;
        }

        public void Remove(TItem item)
        {
            DataSource.Remove(item);
        }

        /// <summary>
        /// Subclasses may override this to react to source changes; calling the base refreshes the
        /// list.
        /// </summary>
        protected virtual void OnDataSourceChange()
        {
            Refresh();
        }

        // A change made while the change is handled (a sort, say) only refreshes the list once more.
        private void OnDataSourceChanged()
        {
            if (_isChanging)
            {
                _changedAgain = true;
                return;
            }
            _isChanging = true;
            // Example: if this handler sorts DataSource, the sort's change lands here with
            // _isChanging set, only marks _changedAgain, and one more Refresh follows.
            OnDataSourceChange();
            _isChanging = false;
            if (_changedAgain)
            {
                _changedAgain = false;
                Refresh();
            }
        }

        private void Refresh()
        {
            // Input is null before Awake; an empty or null term shows every item.
            string searchTerm = Input != null ? Input.text : string.Empty;
            var items = string.IsNullOrEmpty(searchTerm)
                ? _dataSource.ToList()
                : _dataSource.Where(i => ContainsSearchTerm(i, searchTerm)).ToList();
            // The list view gets a new list built from the filtered items on each refresh.
            ListView.DataSource = new ObservableList<TItem>(items);
        }
    }
}
