/*
 * Sorting menu for the mirror file list. SortingButton opens a SortingPopup whose three buttons
 * each pick a SortingType, close the popup and pass the choice to the parent MirrorFilesView. The
 * control shows itself on Start because IsSortingEnabled is fixed to true.
 */
namespace Brabedex.Scripts.MirrorApp.FilesList.Sorting
{
    using Assets.Brabedex.Scripts.Constants;
    using Assets.Telriren.UnityUtils.UI;
    using Assets.Telriren.UnityUtils.UnityExtensions;
    using Brabedex.Scripts.PreviewApp;
    using Brabedex.Scripts.PreviewApp.FileSystem;
    using UnityEngine;
    using UnityEngine.UI;

    public class MirrorSorting : RectTransformBehaviour
    {
        #region Fields
        
        private SortingPopup _sortingPopup;
        private Button _sortingButton;
        private MirrorFilesView _filesView;

        #endregion

        #region Properties

        public bool IsSortingEnabled { get { return true; } }

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            _filesView = GetComponentInParent<MirrorFilesView>();

            _sortingPopup = this.GetComponent<SortingPopup>("SortingPopup");
            _sortingButton = this.GetComponent<Button>("SortingButton");
            _sortingButton.onClick.AddListener(OnSortingClick);

            AddSortingButton("ByNameButton", SortingType.ByName);
            AddSortingButton("LastUsedButton", SortingType.LastUsed);
            AddSortingButton("LastAddedButton", SortingType.LastChanged);
        }

        protected override void Start()
        {
            base.Start();

            // The popup starts hidden and opens only through OnSortingClick.
            IsVisible = IsSortingEnabled;
            _sortingPopup.IsVisible = false;
        }

        #endregion

        #region Private Methods

        
        private void OnSortingClick()
        {
            _sortingPopup.IsVisible = true;
        }

        private void AddSortingButton(string buttonName, SortingType sorting)
        {
            // Each lambda captures its own sorting argument, so every button keeps the SortingType
            // it was registered with.
            _sortingPopup.GetComponent<Button>(buttonName).onClick.AddListener(() => SetSorting(sorting));
        }

        /// <summary>
        /// Any choice closes the popup first, then the view applies the new order.
        /// </summary>
        private void SetSorting(SortingType sorting)
        {
            _sortingPopup.IsVisible = false;
            _filesView.SetSorting(sorting);
        }

        #endregion
    }
}
