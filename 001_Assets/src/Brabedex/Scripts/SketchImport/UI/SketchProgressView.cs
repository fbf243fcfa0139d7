/*
 * Runs a Sketch sync and shows its progress. Sync prepares a fresh cancellation source and a
 * unique temp folder stored in the context. It then awaits the import and hides the dialogs when
 * it finishes. While the import runs, Update polls a progress file in that folder and shows its
 * text. Disabling the view cancels the import.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UndoRedo;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using UnityEngine.UI;
using Brabedex.Scripts.SyncImport.Processors;
using System.Threading;

namespace Brabedex.Scripts.SketchImport.UI {

  public class SketchProgressView : Assets.Telriren.UnityTools.Behaviour.BehaviourBase {

    ModalDialogs _dialogs;
    LoadingBar _loadingBar;
    DateTime? _progressFileWriteTime;
    Text _text;
    SketchContext _context;

    protected Workspace Workspace {
      get { return _dialogs.Root.Workspace; }
    }

    protected CancellationTokenSource Cancellation { get; private set; }

    protected override void Awake() {
      base.Awake();
      _dialogs = GetComponentInParent<ModalDialogs>();
      _loadingBar = GetComponent<LoadingBar>("LoadingBar");
      _text = GetComponent<Text>("Text");
    }

    /// <summary>
    /// Virtual, so a derived view can change the import folder and the program name shown in
    /// messages.
    /// </summary>
    protected virtual string ImportFolder {
      get { return SketchConstants.SketchImportFolder; }
    }

    protected virtual string ProgramName {
      get { return Messages.SyncImport.Sketch; }
    }

    public async void Sync(SketchContext context) {
      try {
        // Cleared so the first progress file seen in the new folder is always shown.
        _progressFileWriteTime = default(DateTime?);
        Cancellation = new CancellationTokenSource();
        _loadingBar.IsVisible = true;
        _loadingBar.IsInfinite = true;
        _text.text = Messages.SyncImport.ProcessingXDocument.FormatThis(ProgramName);
        var tempPath = Workspace.MediaManager.CreateUniqueTempPath();
        context.SetPath(tempPath);
        _context = context;
        await ProcessImport(context);
        Workspace.Dialogs.Hide();
      } catch (Exception) {
        Workspace.Dialogs.ErrorDialog.Show(Messages.Dialogs.UnknownErrorWhileSyncingWithSketch);
        throw;
      }
    }

    protected virtual async Task ProcessImport(SketchContext context) {
      await Workspace.SketchImport.Import(context, Cancellation);
    }

    protected void Update() {
      var file = new FileInfo(Path.Combine(_context.Path, SketchConstants.ProgressFile));
      if (file.Exists) {
        // The file is read only when its write time changes, so the text is not reloaded every
        // frame.
        if (!_progressFileWriteTime.HasValue || file.LastWriteTime != _progressFileWriteTime) {
          var text = File.ReadAllText(file.FullName);
          _text.text = Messages.SyncImport.ProcessingXItemY.FormatThis(ProgramName, text);
          _progressFileWriteTime = file.LastWriteTime;
        }
      }
    }

    protected override void OnDisable() {
      base.OnDisable();
      // Disabling the view cancels a running import. The source is dropped so the next Sync
      // creates a new one.
      Cancellation?.Cancel();
      Cancellation = null;
    }

  }

}
