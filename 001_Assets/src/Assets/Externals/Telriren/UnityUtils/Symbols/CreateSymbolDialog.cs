/*
 * Prompts for a new symbol's name and returns it through the task from Show. The Create button is
 * enabled only while the trimmed input is not empty. Clicking Create, or confirming while it is
 * enabled, hides the dialog and completes the task with the text exactly as typed, not trimmed.
 * Show clears and focuses the field each time and creates a new completion source.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
    public class CreateSymbolDialog : DialogBase
    {
        private InputField _symbolNameInput;
        private TaskCompletionSource<string> _result;

        public Button CreateButton { get; private set; }
        public string SymbolName { get => _symbolNameInput.text; set => _symbolNameInput.text = value; }

        public Task<string> Show()
        {
            DoShow();
            // A fresh source is created for each Show, and CreateSymbol always completes whichever
            // source is current.
            _result = new TaskCompletionSource<string>();
            // Clearing the field raises onValueChanged only if the text actually changes; that
            // event is what disables Create.
            _symbolNameInput.text = string.Empty;
            _symbolNameInput.Select();
            return _result.Task;
        }

        public void SetSymbolName(string value)
        {
            // Initialize runs first so that the input field reference exists even if the dialog
            // has not been set up yet.
            Initialize();
            _symbolNameInput.text = value;
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            _symbolNameInput = GetComponentInChildren<InputField>();
            CreateButton = GetComponentInChildren<Button>("CreateButton", true);
            CreateButton.onClick.AddListener(OnCreateClick);
            CreateButton.interactable = false;
            _symbolNameInput.onValueChanged.AddListener(OnSymbolNameChanged);
        }

        protected override void OnYes()
        {
            if (CreateButton.interactable)
            {
                CreateSymbol();
            }
        }

        private void OnCreateClick()
        {
            CreateSymbol();
        }

        private void CreateSymbol()
        {
            Hide();
            // Hide runs before the result is set, so code awaiting the task resumes with the
            // dialog already hidden.
            _result.SetResult(SymbolName);
        }

        private void OnSymbolNameChanged(string arg0)
        {
            // A name made only of spaces, such as "   ", trims to empty and keeps Create disabled.
            CreateButton.interactable = _symbolNameInput.text.Trim().IsNotEmpty();
        }
    }
}
