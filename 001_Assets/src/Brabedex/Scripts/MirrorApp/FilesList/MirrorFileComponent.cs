/*
 * Displays one MirrorFile as a row in a list. On initialization it finds its child widgets by path
 * and sends open clicks and slide-delete events to the MirrorFilesView found in its parents.
 * OnDataSet either shows a loading placeholder or fills in the file name, the change date and a
 * bucketed "last opened" label. It also colours the row by the parity of its index. OnEnable
 * re-applies the bound data, so a row that becomes active again shows current values.
 */
using Brabedex.Scripts.PreviewApp.Constants;
using Brabedex.Scripts.PreviewApp.FilesList;
using Brabedex.Scripts.UI.Gestures;
using System;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Messages = Assets.Brabedex.Scripts.Texts.Messages;

namespace Brabedex.Scripts.MirrorApp.FilesList
{
    public class MirrorFileComponent : ListViewItem<MirrorFile>
    {
        private MirrorFilesView _view;
        /// <summary>
        /// Day counts used only as thresholds in GetLastOpenString; a month is taken as 31 days and
        /// a year as 365.
        /// </summary>
        private const int Week = 7;
        private const int Month = 31;
        private const int Year = 365;
        private Text _fileName;
        private Button _item;
        private Image _itemImage;
        private RectTransform _deleteButton;
        private RectTransform _loading;
        private Text _creationTime;
        private Text _lastOpenTime;
        private SlideDelete _slideDelete;

        private void PlatformInitialize()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            Initialze();
        }

        /// <summary>
        /// The child paths are names in the row's hierarchy; SlideDelete sits on the same "Item"
        /// object whose Button is stored in _item.
        /// </summary>
        protected override void DoInitialize()
        {
            _fileName = this.GetComponentInChildren<Text>("FileName", true);
            _item = this.GetComponent<Button>("Item");
            _itemImage = _item.GetComponent<Image>();

            _loading = (RectTransform)RectTransform.Find("Loading");
            _deleteButton = (RectTransform)RectTransform.Find("DeleteButton");

            _item.onClick.AddListener(OnOpenClick);

            _view = GetComponentInParent<MirrorFilesView>();

            _creationTime = this.GetComponent<Text>("Item/CreationTime");
            _lastOpenTime = this.GetComponent<Text>("Item/LastOpenTime");

            _slideDelete = this.GetComponent<SlideDelete>("Item");
            // The lambda reads Data when the event fires, so the delete applies to whichever file
            // is bound at that moment, not the file bound during initialization.
            _slideDelete.DeleteEvent += () =>
            {
                _view.DeleteFile(Data);
            };

            PlatformInitialize();

        }

        private void OnOpenClick()
        {
            _view.Open(Data);
        }


        protected override void OnDataSet(MirrorFile data)
        {
            // MirrorFile.Loading is a marker instance compared by reference; while it is bound,
            // only the loading indicator is visible and the text fields are left untouched.
            var isLoading = data == MirrorFile.Loading;
            _loading.gameObject.SetActive(isLoading);
            _item.gameObject.SetActive(!isLoading);
            _deleteButton.gameObject.SetActive(!isLoading);
            if (!isLoading)
            {
                SetFileData(data);
            }

            var color = _item.colors;
            // Even indices (0, 2, …) get EvenLinesColor. Highlighted and disabled take the same
            // colour so the stripe does not change on hover, or when SlideDelete sets this button
            // non-interactable in delete mode.
            color.normalColor = (Index % 2 == 0) ? MirrorVisualConstants.EvenLinesColor : MirrorVisualConstants.OddLinesColor;
            color.highlightedColor = color.normalColor;
            color.disabledColor = color.normalColor;
            _item.colors = color;
        }

        private void SetFileData(MirrorFile data)
        {
            // ToShortDateString formats with the current culture.
            _creationTime.text = data.ChangedTime.ToShortDateString();
            _fileName.text = data.FileName;
            _lastOpenTime.text = GetLastOpenString(data.LastUsed);
        }

        /// <summary>
        /// Upper bounds are inclusive. For example, last used 3 days ago is over one day and at
        /// most 7, so the result is ThisWeek. 40 days ago falls within 365 and gives LastYear. A
        /// time in the future gives a negative span and so JustNow. Null means the file was never
        /// opened.
        /// </summary>
        private string GetLastOpenString(DateTime? dataLastUsed)
        {
            if (dataLastUsed == null)
            {
                return Messages.Mirror.OpenTime.Never;
            }

            var time = DateTime.Now - dataLastUsed.Value;
            if (time <= TimeSpan.FromHours(1))
            {
                return Messages.Mirror.OpenTime.JustNow;
            }
            if (time <= TimeSpan.FromDays(1))
            {
                return Messages.Mirror.OpenTime.Today;
            }

            if (time <= TimeSpan.FromDays(Week))
            {
                return Messages.Mirror.OpenTime.ThisWeek;
            }

            if (time <= TimeSpan.FromDays(Month))
            {
                return Messages.Mirror.OpenTime.ThisMonth;
            }
            if (time <= TimeSpan.FromDays(Year))
            {
                return Messages.Mirror.OpenTime.LastYear;
            }

            return Messages.Mirror.OpenTime.LongAgo;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Re-applies the data when the row becomes active so the relative "last opened" label
            // is recomputed against the current time; this is skipped when no data is bound.
            if (Data != null)
            {
                OnDataSet(Data);
            }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
        }

        /// <summary>
        /// Empty overrides: the base pointer click, enter and exit handling does not run for these
        /// rows; opening goes through the Button's onClick instead.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
