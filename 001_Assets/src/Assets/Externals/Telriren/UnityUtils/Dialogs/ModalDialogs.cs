/*
 * Holds the application's modal dialogs, looked up once in Awake, and exposes each one as a
 * property so callers can reach it by type. Show records the dialog being displayed so that
 * IsDialogVisible can report whether it is still open, and it also closes every workspace popup.
 * Two helpers wrap common prompts: a yes/no question when a symbol name is already taken, and an
 * error when a symbol would be placed inside itself.
 */
using System;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.AdobeXDImport;
using Brabedex.Scripts.Database.Updates;
using Brabedex.Scripts.FigmaImport;
using Brabedex.Scripts.MirrorWeb.Publish;
using Brabedex.Scripts.Settings;
using Brabedex.Scripts.SketchImport.UI;
using Brabedex.Scripts.UI.Layers;
using Brabedex.Scripts.Video;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class ModalDialogs : ModalDialogsBase
    {
        /// <summary>
        /// Holds the last dialog passed to Show. It stays set after that dialog hides, so
        /// IsDialogVisible asks the dialog itself whether it is visible instead of relying on this
        /// reference.
        /// </summary>
        private DialogBase _currentDialog;


        public CreateSymbolDialog CreateSymbol { get; private set; }
        public YesNoDialog YesNoDialog { get; private set; }
        public ErrorDialog ErrorDialog { get; private set; }
        public ReplaceSymbolDialog ReplaceSymbol { get; private set; }
        public SaveChangesDialog SaveChanges { get; private set; }
        public ConflictingSymbolsDialog ConflictingSymbols { get; private set; }
        public LoadingDialog Loading { get; private set; }
        public ImportFromSketchDialog ImportFromSketch { get; private set; }
        public ImportFromFigmaDialog ImportFromFigma { get; private set; }
        public ImportFromXDDialog ImportFromXD { get; private set; }
        public UpdateInstalledDialog UpdateInstalled { get; private set; }
        public PublishOnlineDialog PublishOnline { get; private set; }
        public ExportVideoDialog ExportVideo { get; private set; }
        public SettingsDialog Settings { get; private set; }


        public Root Root { get; private set; }


        protected override void Awake()
        {
            base.Awake();

            // The true argument includes inactive children, because dialogs are normally hidden
            // when Awake runs. ImportFromSketch, ImportFromXD and Settings are fetched instead
            // through the GetComponent overload that takes a name.
            CreateSymbol = GetComponentInChildren<CreateSymbolDialog>(true);
            YesNoDialog = GetComponentInChildren<YesNoDialog>(true);
            ErrorDialog = GetComponentInChildren<ErrorDialog>(true);
            ReplaceSymbol = GetComponentInChildren<ReplaceSymbolDialog>(true);
            ConflictingSymbols = GetComponentInChildren<ConflictingSymbolsDialog>(true);
            SaveChanges = GetComponentInChildren<SaveChangesDialog>(true);
            Loading = GetComponentInChildren<LoadingDialog>(true);
            ImportFromSketch = GetComponent<ImportFromSketchDialog>("ImportFromSketchDialog");
            ImportFromXD = GetComponent<ImportFromXDDialog>("ImportFromXDDialog");
            ImportFromFigma = GetComponentInChildren<ImportFromFigmaDialog>(true);
            UpdateInstalled = GetComponentInChildren<UpdateInstalledDialog>(true);
            PublishOnline = GetComponentInChildren<PublishOnlineDialog>(true);
            Settings = GetComponent<SettingsDialog>("SettingsDialog");
            ExportVideo = GetComponentInChildren<ExportVideoDialog>(true);


            // Root is the nearest ancestor of that type. Show uses it to reach the workspace
            // popups, so this component must sit under a Root.
            Root = GetComponentInParent<Root>();
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// This is false when no dialog has been shown yet.
        /// </summary>
        public bool IsDialogVisible => _currentDialog?.IsVisible ?? false;

        public override void Show(DialogBase currentDialog)
        {
            _currentDialog = currentDialog;
            base.Show(currentDialog);
            // Popups are closed after the base show, so no workspace popup is left open alongside
            // a modal dialog.
            Root.Workspace.Popups.CloseAll();
        }

        public async Task<bool> ShowSymbolExistsDialog(string symbolName)
        {
            // Completes with the user's yes/no answer, passing Replace as the confirming caption.
            return await YesNoDialog.Show(Messages.SymbolAlreadyExistsFormat.FormatThis(symbolName), Messages.Replace);
        }

        public void ShowCantPlaceSymbolInItself()
        {
            ErrorDialog.Show(Messages.CannotPlaceSymbolInsideItself);
        }
    }
}
