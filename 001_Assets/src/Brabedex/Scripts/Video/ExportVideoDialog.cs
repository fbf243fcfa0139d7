/*
 * Saves a recorded video. Show takes the recording; the template selector beside the dialog plays
 * it in the chosen device template. Save asks for a file (or takes TestCaptureFile), renders the
 * template at the chosen size unless the recording can be saved as it is (no template, original
 * size), then has the file manager save it in the chosen format and awaits that task. Cancel stops
 * the rendering or the saving. With link set, the saved message opens the folder of the file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Events;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.UI.Layers;
using Externals.Mokus.UnityUtils.Extensions;
using Externals.Mokus.UnityUtils.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Video
{
    public class ExportVideoDialog : DialogBase
    {
        public readonly AwaitableEvent FileSavedEvent = new AwaitableEvent();

        // Set by tests: the file to save to instead of asking the file dialog.
        public string TestCaptureFile;

        public ExportVideoSettings Settings { get; private set; }
        public Button SaveButton { get; private set; }

        private ExportVideoTemplateSelector _templateSelector;
        private TemplateRenderer _templateRenderer;
        private LoadingBar _loading;
        private Text _message;
        private Button _messageButton;
        private Text _errorMessage;
        private Root _root;

        private string _file;
        private bool _link;
        private string _savedFile;
        private ICancelableTask _saveTask;

        protected override void Awake()
        {
            base.Awake();
            Settings = this.GetComponent<ExportVideoSettings>("Settings");
            SaveButton = this.GetComponent<Button>("SaveButton");
            SaveButton.onClick.AddListener(OnSaveClick);
            _message = this.GetComponent<Text>("Message");
            _messageButton = _message.GetComponent<Button>();
            _messageButton.onClick.AddListener(OnMessageClick);
            _errorMessage = this.GetComponent<Text>("ErrorMessage");
            _loading = this.GetComponent<LoadingBar>("LoadingBar");
            _loading.Initialize();
            _loading.IsVisible = false;
            _templateSelector = GetComponent<ExportVideoTemplateSelector>();
            _templateRenderer = GetComponent<TemplateRenderer>();
            _templateRenderer.ProgressEvent += OnRenderProgress;
            _root = GetComponentInParent<Root>();
        }

        public void Show(string file, bool link)
        {
            _file = file;
            _link = link;
            DoShow();
            HideMessages();
            _templateSelector.ShowVideo(file);
        }

        public void HideMessages()
        {
            _message.gameObject.SetActive(false);
            _errorMessage.gameObject.SetActive(false);
        }

        public void ShowError(string message)
        {
            HideMessages();
            _errorMessage.text = message;
            _errorMessage.gameObject.SetActive(true);
        }

        private void ShowMessage(string message)
        {
            HideMessages();
            _message.text = message;
            _message.gameObject.SetActive(true);
        }

        protected override void OnYes()
        {
            OnSaveClick();
        }

        protected override void OnCancel()
        {
            _saveTask?.Cancel();
            _saveTask = null;
            _templateRenderer.CancelRendering();
            base.OnCancel();
        }

        private void OnSaveClick()
        {
            if (SaveButton.interactable)
            {
                Save().LogExceptions();
            }
        }

        private async Task Save()
        {
            var format = Settings.SelectedFormat;
            var fileName = TestCaptureFile ?? await BrabedexFileDialog.SaveFile(DefaultFileName, new[] {format});
            if (fileName == null)
            {
                return;
            }

            _savedFile = null;
            SetSaving(true);
            try
            {
                var source = _file;
                if (_templateSelector.CurrentTemplate.Path != null || !Settings.IsOriginalSize)
                {
                    ShowMessage(Messages.Dialogs.RenderingTemplate);
                    source = await _templateRenderer.RenderTemplate(Settings.Size);
                }

                ShowMessage(Messages.Dialogs.CreatingXFile.FormatThis(format.ToUpper()));
                var saveTask = _root.Workspace.FileManager.SaveVideoFile(source, format, fileName, NatCorderCapture.GetBitRate(Settings.Size));
                _saveTask = saveTask;
                if (saveTask != null)
                {
                    await saveTask.Run();
                }

                if (source != _file)
                {
                    File.Delete(source);
                }

                if (_saveTask != saveTask)
                {
                    // Cancelled while saving.
                    return;
                }

                _savedFile = fileName;
                ShowMessage(Messages.Dialogs.VideoHasBeenSaved);
                FileSavedEvent.Dispatch();
            }
            catch (TaskCanceledException)
            {
                HideMessages();
            }
            catch (Exception)
            {
                ShowError(Messages.Dialogs.Errors.ErrorWhileSavingVideoFile);
                throw;
            }
            finally
            {
                _saveTask = null;
                SetSaving(false);
            }
        }

        private string DefaultFileName
        {
            get
            {
                var currentFile = _root.Workspace.FileManager.CurrentFile;
                return currentFile == null ? string.Empty : Path.GetFileNameWithoutExtension(currentFile);
            }
        }

        private void SetSaving(bool value)
        {
            SaveButton.interactable = !value;
            _messageButton.interactable = !value && _link;
            _loading.IsVisible = value;
            _loading.IsInfinite = true;
        }

        private void OnRenderProgress(float progress)
        {
            _loading.IsInfinite = false;
            _loading.Progress = progress;
        }

        private void OnMessageClick()
        {
            if (_link && _savedFile != null)
            {
                Application.OpenURL(new Uri(Path.GetDirectoryName(Path.GetFullPath(_savedFile))).AbsoluteUri);
            }
        }
    }
}
