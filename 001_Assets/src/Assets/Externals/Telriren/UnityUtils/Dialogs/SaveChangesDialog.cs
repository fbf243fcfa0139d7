/*
 * Asks whether to save changes and returns one of three outcomes. The confirm button yields Save
 * and cancel yields Cancel. A Don't Save button, found by name in Awake, completes the result with
 * DontSave through SetResult, without going through the yes/cancel mapping. Show supplies the
 * question and the Save caption.
 */
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.Events;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class SaveChangesDialog : ResultDialog<SaveChangesResult>
    {
        public ButtonParts DontSaveButton { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            DontSaveButton = GetComponentInChildren<ButtonParts>("DontSaveButton", true);
            DontSaveButton.Initialize();
            DontSaveButton.Button.onClick.AddListener(OnDontSaveClick);
            DontSaveButton.Text.text = Messages.FileDialog.DontSave;
        }

        private void OnDontSaveClick()
        {
            SetResult(SaveChangesResult.DontSave);
        }

        protected override SaveChangesResult GetCancelResult()
        {
            return SaveChangesResult.Cancel;
        }

        protected override SaveChangesResult GetYesResult()
        {
            return SaveChangesResult.Save;
        }

        public Task<SaveChangesResult> Show()
        {
            return Show(Messages.FileDialog.DoYouWantToSave, Messages.FileDialog.Save);
        }
    }
}
