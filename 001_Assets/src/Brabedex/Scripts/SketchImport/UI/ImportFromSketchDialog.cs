/*
 * Dialog that switches a view stack between the import options and the progress view. Showing it
 * opens the options with the sync button enabled. Pressing sync moves to progress, disables the
 * button and starts the sync with the context read from the options view.
 */
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.SketchImport.UI {
  public class ImportFromSketchDialog : DialogBase {
    
    ViewStack _viewStack;
    ImportFromSketchView _importView;
    SketchProgressView _progressView;

    public Button SyncButton { get; private set; }

    protected override void Awake() {
      base.Awake();
      _viewStack = this.GetComponent<ViewStack>("ViewStack");
      _importView = _viewStack.GetComponent<ImportFromSketchView>("ImportView");
      _progressView = _viewStack.GetComponent<SketchProgressView>("ProgressView");
      SyncButton = this.GetComponent<Button>("ButtonsBackground/SyncButton");
      SyncButton.onClick.AddListener(Sync);
    }

    public void Show() {
      DoShow();
    }

    void Sync() {
      _viewStack.CurrentView = _progressView.gameObject;
      // Disabled so a second click cannot start another sync while one runs; DoShow enables it
      // again.
      SyncButton.interactable = false;
      _progressView.Sync(_importView.GetSketchContext());
    }

    protected override void DoShow() {
      base.DoShow();
      _viewStack.CurrentView = _importView.gameObject;
      SyncButton.interactable = true;
    }

    protected override void OnYes() {
      _viewStack.CurrentView = _progressView.gameObject;
    }
  }


}
