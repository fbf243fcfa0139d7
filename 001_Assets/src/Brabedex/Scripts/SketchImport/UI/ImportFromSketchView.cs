/*
 * Options panel for a Sketch import: a scale factor combo box and three toggles, whose current
 * values are packed into a SketchContext when the sync starts.
 */
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UndoRedo;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Brabedex.Scripts.SyncImport;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.SketchImport.UI {
  public class ImportFromSketchView : Assets.Telriren.UnityTools.Behaviour.BehaviourBase {

    /// <summary>
    /// Labels are in scale order; GetSketchContext turns the selected index into the factor, so
    /// their position matters.
    /// </summary>
    static readonly string[] ScaleFactors = new[] {
      "x1",
      "x2", 
      "x3",
    };

    ButtonComboBox _scaleFactorComboBox;
    ToggleParts _onlySelectedArtboardsToggle;
    ToggleParts _rasterizeTextsToggle;
    ToggleParts _resizeArtboardsToggle;

    protected override void Awake() {
      base.Awake();
      _scaleFactorComboBox = GetComponentInChildren<ButtonComboBox>("ScaleFactorCombobox");
      _onlySelectedArtboardsToggle = GetComponentInChildren<ToggleParts>("OnlySelectedArtboardsToggle");
      _rasterizeTextsToggle = GetComponentInChildren<ToggleParts>("RasterizeTextsToggle");
      _scaleFactorComboBox = GetComponentInChildren<ButtonComboBox>("ScaleFactorCombobox");
      _resizeArtboardsToggle = GetComponentInChildren<ToggleParts>("ResizeArtboardsToggle");
    }

    protected override void Start() {
      base.Start();
      // Filled in Start, after Awake has found the combo box, with the first entry selected so the
      // factor defaults to 1.
      _scaleFactorComboBox.DataSource = ScaleFactors.ToObservableList();
      _scaleFactorComboBox.SelectedIndex = 0;
    }

    public SketchContext GetSketchContext() {
      return new SketchContext(
          _scaleFactorComboBox.SelectedIndex + 1, 
          _onlySelectedArtboardsToggle.Toggle.isOn, 
          _rasterizeTextsToggle.Toggle.isOn,
          _resizeArtboardsToggle.Toggle.isOn);
    }


  }

}
