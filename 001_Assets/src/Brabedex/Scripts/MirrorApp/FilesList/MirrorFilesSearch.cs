/*
 * Search and sort controller for the mirror file list. It takes its list view from the parent
 * MirrorFilesView and keeps DataSource ordered by one of three comparisons chosen through Sorting.
 * New items go straight to their sorted position by binary search. A toggle shows or hides the
 * search input, and filtering matches file names without extension, ignoring case. The placeholder
 * MirrorFile.Loading sorts last and always passes the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.NewUIWidgetsAdditions.SearchList;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.MirrorApp.FilesList.Sorting;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.MirrorApp.FilesList {
    public class MirrorFilesSearch : ListViewSearch<MirrorFileComponent, MirrorFile> {
        #region Fields

        /// <summary>
        /// Filled in Awake, so Sorting, Resort and Add must not run before Awake, or the lookup
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<SortingType, Comparison<MirrorFile>> _sorters = new Dictionary<SortingType, Comparison<MirrorFile>>();
        private Toggle _searchToggle;
        private Transform _searchToggleCheckmark;
        private SortingType _sorting;

        #endregion

        #region Properties

        public SortingType Sorting
        {
            get { return _sorting;}
            set
            {
                if (_sorting == value)
                {
                    return;
                }

                _sorting = value;

                Resort();
            }
        }

        public void Resort()
        {
            var sorter = CurrentSorter;
            DataSource.Sort(sorter);
        }

        private Comparison<MirrorFile> CurrentSorter
        {
            get
            {
                return _sorters[_sorting];
            }
        }

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            _searchToggle = this.GetComponent<Toggle>("SearchToggle");
            _searchToggleCheckmark = transform.Find("SearchToggle/Checkmark");

            _searchToggle.onValueChanged.AddListener(OnSearchChange);

            // Each comparison applies SortLoading first so the Loading placeholder goes to the
            // end; names sort ascending, and changed time sorts newest first through negation.
            _sorters.Add(SortingType.ByName, (x, y) => SortLoading(x, y) ?? x.FileName.CompareTo(y.FileName));
            _sorters.Add(SortingType.LastChanged, (x, y) => SortLoading(x, y) ?? - x.ChangedTime.CompareTo(y.ChangedTime));
            _sorters.Add(SortingType.LastUsed, LastUsed);
        }

        /// <summary>
        /// Returns 1 when x is the placeholder and -1 when y is (x is checked first, so two
        /// placeholders give 1); null means the caller compares normally.
        /// </summary>
        private static int? SortLoading(MirrorFile x, MirrorFile y)
        {
            if (x == MirrorFile.Loading)
            {
                return 1;
            }

            if (y == MirrorFile.Loading)
            {
                return -1;
            }

            return null;
        }

        /// <summary>
        /// Assumes DataSource is already sorted by CurrentSorter. BinarySearch returns either the
        /// match index or the complement of the insertion point, e.g. -3 becomes 2, so the item is
        /// inserted before the current element at index 2.
        /// </summary>
        public override int Add(MirrorFile item)
        {
            var index = DataSource.BinarySearch(item, CurrentSorter);

            if (index < 0)
            {
                index = ~index;
            }
            
            DataSource.Insert(index, item);
            return index;
        }

        /// <summary>
        /// Items with a LastUsed time come first, newest first; items without one follow, and two
        /// such items compare equal.
        /// </summary>
        private int LastUsed(MirrorFile x, MirrorFile y)
        {
            var loading = SortLoading(x, y);

            if (loading != null)
            {
                return loading.Value;
            }

            if (!x.LastUsed.HasValue && !y.LastUsed.HasValue)
            {
                return 0;
            }

            if (x.LastUsed.HasValue && !y.LastUsed.HasValue)
            {
                return -1;
            }

            if (!x.LastUsed.HasValue)
            {
                return 1;
            }

            return -x.LastUsed.Value.CompareTo(y.LastUsed.Value);
        }

        protected override void Start()
        {
            base.Start();

            SetIsSearching(false);
        }

        private void OnSearchChange(bool value)
        {
            SetIsSearching(value);
        }

        /// <summary>
        /// Turning search off clears the typed term; turning it on focuses the field.
        /// </summary>
        private void SetIsSearching(bool value)
        {
            _searchToggleCheckmark.gameObject.SetActive(value);
            Input.gameObject.SetActive(value);

            if (value)
            {
                Input.ActivateInputField();
            }
            else
            {
                Input.text = string.Empty;
            }
        }

        /// <summary>
        /// The parent is initialized before its ListView is read, so the reference comes from a
        /// set-up view whatever the startup order.
        /// </summary>
        protected override ListViewCustom<MirrorFileComponent, MirrorFile> GetListView()
        {
            var parent = GetComponentInParent<MirrorFilesView>();
            parent.Initialize();
            return parent.ListView;
        }

        /// <summary>
        /// The placeholder always matches. Both sides are lowercased with the invariant culture,
        /// e.g. "Report" matches the term "POR".
        /// </summary>
        protected override bool ContainsSearchTerm(MirrorFile item, string searchTerm)
        {
            if (item == MirrorFile.Loading)
            {
                return true;
            }

            return item.FileNameWithoutExtension.ToLowerInvariant().Contains(searchTerm.ToLowerInvariant());
        }

        /// <summary>
        /// Re-sorts after every data source change so the list keeps the current Sorting.
        /// </summary>
        protected override void OnDataSourceChange()
        {
            base.OnDataSourceChange();
            DataSource.Sort(CurrentSorter);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        #endregion
    }
}
