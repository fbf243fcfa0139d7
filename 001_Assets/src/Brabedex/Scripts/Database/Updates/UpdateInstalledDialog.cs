/*
 * Shows release notes from UpdateDetails in a dialog, with Previous and Next buttons that page
 * through the catalogue. Show returns a task that finishes when the dialog is disabled. Paging
 * calls Show again, and those calls reuse the same completion source, so whoever awaited the first
 * Show keeps waiting until the dialog closes.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Utils;
using UnityEngine.UI;

namespace Brabedex.Scripts.Database.Updates
{
    public class UpdateInstalledDialog : DialogBase
    {
        Text _titleText;
        Text _updateDetailsText;

        Button _previousButton;
        Button _nextButton;

        UpdateDetails _data;
        /// <summary>
        /// Shared by all Show calls while the dialog is open. It is created lazily, then completed
        /// and cleared in OnDisable.
        /// </summary>
        TaskCompletionSource<bool> _completion;

        protected override void Awake()
        {
            base.Awake();
            _updateDetailsText = GetComponentInChildren<Text>("UpdateDetailsText", true);
            _titleText = GetComponentInChildren<Text>("TitleText", true);
            _previousButton = GetComponentInChildren<Button>("PreviousButton", true);
            _nextButton = GetComponentInChildren<Button>("NextButton", true);
            _nextButton.onClick.AddListener(OnNextClick);
            _previousButton.onClick.AddListener(OnPreviousClick);
            CancelButton.Text.text = Messages.Dialogs.Close;
        }

        void OnPreviousClick()
        {
            Show(_data.Previous);
        }

        void OnNextClick()
        {
            Show(_data.Next);
        }

        public Task Show(UpdateDetails data)
        {
            DoShow();
            // Reusing an existing source keeps the first returned task pending while the user
            // pages with Previous and Next.
            _completion = _completion ?? new TaskCompletionSource<bool>();
            _data = data;
            // The newest entry is titled with the running build's version instead of its own key.
            // Older entries use their own key.
            var realVersion = _data.Next == null ? BrabedexConstants.Version : _data.Version;
            _titleText.text = Messages.Updates.UpdateX.FormatThis(realVersion.VersionToString());
            _updateDetailsText.text = _data.Details;
            _previousButton.interactable = _data.Previous != null;
            _nextButton.interactable = _data.Next != null;
            return _completion.Task;
        }


        protected override void OnDisable()
        {
            base.OnDisable();
            // Calling SetResult twice on the same source throws, and clearing the field lets the
            // next Show create a fresh task.
            if (_completion != null)
            {
                _completion.SetResult(true);
                _completion = null;
            }
        }

        protected override void OnYes()
        {
            Hide();
        }

        public Task ShowLast()
        {
            var update = UpdateDetails.LastEntry();
            return Show(update);
        }
    }
}
