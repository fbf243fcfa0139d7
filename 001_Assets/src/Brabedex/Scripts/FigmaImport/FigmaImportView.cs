/*
 * Drives the import of a design file from the service once the user is signed in. Import reads the
 * file id from the entered link, loads the document structure, renders the nodes marked for PNG
 * rasterization at the chosen scale and downloads them to the temporary cache. It then runs an
 * ImportFromFigmaCommand on the workspace. A CancellationTokenSource kept in a field lets Cancel
 * and Sign out stop the flow between steps. HTTP errors become messages, progress updates the
 * loading bar, and every time the view is enabled its fields and controls are reset.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Threading;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Mokus.UnityUtils.Extensions;
using Brabedex.Scripts.FigmaImport.Command;
using Brabedex.Scripts.FigmaImport.Data;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.FigmaImport
{
    /// <summary>
    /// View to work FigmaApi authentication and import.
    /// Must be child of <see cref="ModalDialogs"/> so Workspace property in it will work.
    /// </summary>
    public class FigmaImportView : BehaviourBase
    {
        public event Action SignOutEvent;

        public event Action CancelEvent;
        public event Action ImportFinishedEvent;

        public Button ImportButton { get; private set; }
        public InputField FileUrlInputField { get; private set; }

        private Workspace Workspace => _dialogs.Root.Workspace;
        
        private bool IsLoadingVisible
        {
            set => _loadingBar.IsVisible = value;
        }

        private const string FileUrlPrefix = "https://www.figma.com/file/";
        private const int NotFound = 404;
        private const int Forbidden = 403;
        private const int TooMuchRequests = 429;

        protected override void Awake()
        {
            base.Awake();

            _singOutButton = this.GetComponent<Button>("SignOutButton");
            _singOutButton.onClick.AddListener(OnSignOutClick);
            
            _cancelButton = this.GetComponent<Button>("CancelButton");
            _cancelButton.onClick.AddListener(OnCancelClick);
            
            ImportButton = this.GetComponent<Button>("ImportButton");
            ImportButton.onClick.AddListener(OnImportClick);
            
            _pasteButton = this.GetComponent<Button>("PasteButton");
            _pasteButton.onClick.AddListener(OnPasteClick);
            
            FileUrlInputField = this.GetComponent<InputField>("FileUrlInputField");
            _loadingBar = this.GetComponent<LoadingBar>("LoadingBar");
            IsLoadingVisible = false;

            _resizeArtboardsToggle = this.GetComponent<Toggle>("ResizeArtboardsToggle");

            _dialogs = GetComponentInParent<ModalDialogs>();
            _errorText = this.GetComponentInChildren<Text>("ErrorText");
            _messageText = this.GetComponent<Text>("MessageText");
            _scaleFactorComboBox = this.GetComponentInChildren<ButtonComboBox>("ScaleFactorCombobox");
            
            if (DebugConstants.FigmaUrl != null)
            {
                FileUrlInputField.text = DebugConstants.FigmaUrl;
            }
        }

        protected override void Start()
        {
            base.Start();
            _scaleFactorComboBox.DataSource = ScaleFactors.ToObservableList();
           // Index 0 selects x1, the first scale factor.
           _scaleFactorComboBox.SelectedIndex = 0;
        }

        private void OnPasteClick()
        {
            FileUrlInputField.text = GUIUtility.systemCopyBuffer;
        }

        private static readonly string[] ScaleFactors = {"x1", "x2", "x3", "x4"};

        public void SetMessage(string text)
        {
            _messageText.text = text;
            _messageText.gameObject.SetActive(true);
        }

        public void SetError(string text)
        {
            // An error ends the import: controls are re-enabled, the loading bar and progress
            // message are hidden, and only the error stays visible.
            SetImportEnabled(true);
            FileUrlInputField.interactable = true;
            _errorText.text = text;
            _errorText.gameObject.SetActive(true);
            IsLoadingVisible = false;
            _messageText.gameObject.SetActive(false);
        }

        private void SetImportEnabled(bool value)
        {
            ImportButton.interactable = value;
            _pasteButton.interactable = value;
            _resizeArtboardsToggle.interactable = value;
            _scaleFactorComboBox.Interactable = value;
        }

        private void OnSignOutClick()
        {
            SignOut();
        }

        private void SignOut()
        {
            TryCancelTask();
            SignOutEvent.Dispatch();
        }

        private void TryCancelTask()
        {
            // Cancels the running import, if any, and drops the reference. DoImport keeps its own
            // reference, so its later checks still see the cancellation.
            _cancellation?.Cancel();
            _cancellation = null;
        }

        private void OnCancelClick()
        {
            TryCancelTask();
            CancelEvent.Dispatch();
        }

        private async void OnImportClick()
        {
            // Import rethrows unexpected exceptions, and they go through LogExceptions here, since
            // nothing awaits this async void handler.
            await Import().LogExceptions();
        }

        private async Task Import()
        {
            var fileId = GetFileId();
            // A null id means GetFileId has already shown the error.
            if (fileId == null)
                return;
            
            try
            {
                await DoImport(fileId);
            }
            catch (HttpException e)
            {
                // The import stopped, so the cancellation source is no longer tracked.
                _cancellation = null;
                // 403 signs the user out, 404 reports a wrong file link and 429 reports too many
                // requests; any other code is logged and shown in the message.
                if (e.GetHttpCode() == Forbidden)
                {
                    SignOut();
                }
                else if(e.GetHttpCode() == NotFound)
                {
                    SetError(Messages.Figma.Errors.FigmaFileUrlIsWrong);
                }
                else if(e.GetHttpCode() == TooMuchRequests)
                {
                    SetError(Messages.Figma.Errors.TooMuchRequests);
                }
                else
                {
                    Debug.LogError(e.GetHtmlErrorMessage());
                    SetError(Messages.Figma.Errors.UnknownErrorXWhileImportingFromFigma.FormatThis(e.GetHttpCode()));
                }
            }
            catch (Exception e)
            {
                SetError(Messages.Figma.Errors.UnknownErrorXWhileImportingFromFigma.FormatThis(e.Message));
                // Rethrown after showing the error so that OnImportClick can log it.
                throw;
            }
        }

        private async Task DoImport(string fileId)
        {
            // The link field is locked for the whole import.
            FileUrlInputField.interactable = false;
            _errorText.gameObject.SetActive(false);
            var dataProvider = new FigmaFileDataProvider(fileId);

            SetImportEnabled(false);
            // A fresh source is made per import. The local copy is checked after each await, since
            // the field may be cleared or replaced while waiting.
            var cancellation = new CancellationTokenSource();
            _cancellation = cancellation;
            IsLoadingVisible = true;
            // The bar has no known length until the first image arrives.
            _loadingBar.IsInfinite = true;

            SetMessage(Messages.Figma.LoadingFigmaDocumentStructure);
            var fileData = await dataProvider.GetData();

            // Initialize runs before Frames is read; a document with no frames ends with an error
            // before any image is rendered.
            fileData.Initialize();
            if (fileData.Frames.IsEmpty())
            {
                SetError(Messages.Figma.Errors.NoFramesInFigmaDocument);
                return;
            }

            // The structure request takes no token, so a cancel during that request is noticed
            // only here.
            if (cancellation.IsCancellationRequested)
                return;

            // Only PNG is requested; the message format takes the done and total counts.
            var svgMap = await RenderAndDownloadResources(fileData, fileId, FigmaImageFormat.PNG, 
                Messages.Figma.RenderingFigmaImagesXOfY, cancellation);
            
            if (cancellation.IsCancellationRequested)
                return;

            var command = new ImportFromFigmaCommand(Workspace, fileData, svgMap, _resizeArtboardsToggle.isOn, ScaleFactor);
            Workspace.ExecuteCommand(command);
            IsLoadingVisible = false;
            ImportFinishedEvent.Dispatch();
            _cancellation = null;
        }

        private string GetFileId()
        {
            // Example: the file prefix followed by abc123/Name gives abc123. Surrounding spaces
            // are trimmed first, and an empty or foreign link shows an error and returns null.
            var url = FileUrlInputField.text.Trim();
            if (url.IsEmpty())
            {
                SetError(Messages.Figma.Errors.PleaseEnterFigmaFileUrl);
                return null;
            }

            if (!url.StartsWith(FileUrlPrefix))
            {
                SetError(Messages.Figma.Errors.FigmaFileUrlIsWrong);
                return null;
            }

            var fileId = url.RemoveAtStart(FileUrlPrefix).SubsringUntil('/');
            return fileId;
        }

        private async Task<Dictionary<Node, string>> RenderAndDownloadResources(FigmaFile fileData, string fileId, 
            string format, string messageFormat, CancellationTokenSource cancellation)
        {
            _progressMessageFormat = messageFormat;
            
            var imageDataProvider = new FigmaImageDataProvider(fileId, Workspace.MediaManager, format, ScaleFactor);
            // Only nodes marked for rasterization in the requested format are queued; all other
            // nodes are left out of the download.
            foreach (var node in fileData.EnumerateImportOffsprings())
            {
                if (node.ShouldRasterize && node.RasterizationFormat == format)
                {
                    imageDataProvider.AddObject(node);
                }
            }
            
            // Subscribed after queuing, so IdsCount already holds the total when progress reports
            // come in.
            imageDataProvider.ProgressEvent += OnImagesProgress;
            
            var path = Application.temporaryCachePath;
            print("Downloading files to " + path);
            // Shows 0 of the total before downloading starts, which also switches the bar to
            // indefinite.
            SetProgress(0, imageDataProvider.IdsCount);
            return await imageDataProvider.GetImages(path, cancellation);
        }

        /// <summary>
        /// Maps the combo index to a factor: x1 to x4 give 1 to 4, so index 2 gives 3.
        /// </summary>
        private int ScaleFactor => _scaleFactorComboBox.SelectedIndex + 1;

        private void OnImagesProgress(FigmaImageDataProvider dataProvider, int count)
        {
            // The UI update is posted through MainThread.Execute, because Unity UI must be changed
            // on the main thread.
            MainThread.Execute(() => SetProgress(count, dataProvider.IdsCount));
        }

        private void SetProgress(int count, int total)
        {
            // Example: 3 of 12 gives 0.25. With count 0 the bar stays indefinite and the ratio,
            // which is NaN when the total is also 0, is not applied.
            var value = (float)count / total;
            SetMessage(_progressMessageFormat.FormatThis(count, total));

            _loadingBar.IsInfinite = count == 0;
            if (count > 0)
            {
                _loadingBar.Progress = value;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Reopening the view always starts from an empty link, hidden messages and enabled
            // controls.
            FileUrlInputField.text = string.Empty;
            _errorText.gameObject.SetActive(false);
            _messageText.gameObject.SetActive(false);
            FileUrlInputField.interactable = true;
            IsLoadingVisible = false;
            SetImportEnabled(true);
        }

        private Button _singOutButton;
        private Button _cancelButton;
        private Button _pasteButton;
        private LoadingBar _loadingBar;
        private ModalDialogs _dialogs;
        private Toggle _resizeArtboardsToggle;
        /// <summary>
        /// Null when no import is running. It is set in DoImport and cleared on finish, cancel,
        /// sign-out or an HTTP error.
        /// </summary>
        private CancellationTokenSource _cancellation;
        private Text _errorText;
        private Text _messageText;
        private string _progressMessageFormat;
        private ButtonComboBox _scaleFactorComboBox;
    }
}
