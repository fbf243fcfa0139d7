using Assets.Brabedex.Scripts.Bindings;
using Assets.Brabedex.Scripts.Bindings.Properties;
using Assets.Brabedex.Scripts.Bindings.UI;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Import;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.Measurement;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Properties.Editing;
using Assets.Brabedex.Scripts.Properties.Media;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView;
using Assets.Brabedex.Scripts.UI.Animations.Properties;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.UI.Controls.TextControls;
using Assets.Brabedex.Scripts.UI.Controls.UnlimitedScaleControl;
using Assets.Brabedex.Scripts.UI.ExternalEvents;
using Assets.Brabedex.Scripts.UI.Hierarchy;
using Assets.Brabedex.Scripts.UI.Menu;
using Assets.Brabedex.Scripts.UI.Popups;
using Assets.Brabedex.Scripts.UI.Scrolling;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceTransitions;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Brabedex.Scripts.AdobeXDImport;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.Database.Updates;
using Brabedex.Scripts.FigmaImport;
using Brabedex.Scripts.Mirror;
using Brabedex.Scripts.MirrorWeb.Publish;
using Brabedex.Scripts.Notification;
using Brabedex.Scripts.Properties.Media;
using Brabedex.Scripts.Settings;
using Brabedex.Scripts.SketchImport;
using Brabedex.Scripts.SketchImport.UI;
using Brabedex.Scripts.UI.FileMenu;
using Brabedex.Scripts.UI.Popups;
using Brabedex.Scripts.Video;
using Brabedex.Scripts.WorkspaceParts;
using SVGImporter;
using UIWidgets;
using geniikw.DataRenderer2D;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    public static partial class EditorScenes
    {
        private static void RegisterPanelsAssets()
        {
        }

        private static void BuildTopPanel(GameObject ui)
        {
        var topPanel = ui.Child("TopPanel", typeof(TopPanel));
        topPanel.Child("ArtboardButton", typeof(Button));
        topPanel.Child("RectangleButton", typeof(Button));
        topPanel.Child("TextButton", typeof(Button));
        topPanel.Child("UndoButton", typeof(Button));
        topPanel.Child("RedoButton", typeof(Button));
        topPanel.Child("CreateSymbolButton", typeof(Button));
        topPanel.Child("UpButton", typeof(Button));
        topPanel.Child("DownButton", typeof(Button));
        topPanel.Child("PreviewToggle", typeof(Toggle));
        topPanel.Child("FileToggle", typeof(Toggle));
        topPanel.Child("BindingsToggle", typeof(Toggle));
        var animationsToggle = topPanel.Child("AnimationsToggle", typeof(ToggleParts), typeof(Toggle));
        animationsToggle.Child("Text", typeof(Text));
        topPanel.Child("HelpButton", typeof(Button));
        topPanel.Child("ShareButton", typeof(Button));
        var percentsNumericStepp = topPanel.Child("PercentsNumericStepper", typeof(PercentsNumericStepper));
        percentsNumericStepp.Child("InputField", typeof(InputField));
        var fileContextMenu = topPanel.Child("FileContextMenu", typeof(FileContextMenu));
        var contextMenuPage = fileContextMenu.Child("ContextMenuPage", typeof(ContextMenuPage));
        contextMenuPage.Child("Separator");
        }

        private static void BuildPreviewPanel(GameObject ui)
        {
        var previewPanel = ui.Child("PreviewPanel", typeof(PreviewPanel), typeof(PreviewPanelStates));
        previewPanel.Child("CloseButton", typeof(Button));
        previewPanel.Child("Background", typeof(Image));
        previewPanel.Child("PreviewResizer", typeof(PreviewResizer));
        previewPanel.Child("PreviewDragAndDropper", typeof(PreviewDragAndDropper));
        previewPanel.Child("NatCorderCapture", typeof(NatCorderCapture), typeof(Camera), typeof(CaptureCamera));
        var previewHeader = previewPanel.Child("PreviewHeader", typeof(PreviewHeader));
        previewHeader.Child("FullScreenButton", typeof(Toggle));
        var captureButton = previewHeader.Child("CaptureButton", typeof(CaptureButton), typeof(Button));
        captureButton.Child("Icon", typeof(Image));
        captureButton.Child("IconCapture", typeof(Image));
        captureButton.Child("Text", typeof(Text));
        previewHeader.Child("ZoomButton", typeof(Button));
        var numericStepper = previewHeader.Child("NumericStepper", typeof(NumericStepper));
        numericStepper.Child("InputField", typeof(InputField));
        var previewCursorSwitche = previewHeader.Child("PreviewCursorSwitcher", typeof(PreviewCursorSwitcher), typeof(Toggle));
        previewCursorSwitche.Child("Icon", typeof(ButtonIcon), typeof(Image));
        previewCursorSwitche.Child("Text", typeof(Text));
        var previewColorButton = previewHeader.Child("PreviewColorButton", typeof(PreviewColorButton), typeof(Button));
        previewColorButton.Child("Icon", typeof(SVGImage));
        previewPanel.Child("PreviewCursorChanger", typeof(PreviewCursorChanger));
        var previewCursorView = previewPanel.Child("PreviewCursorView", typeof(PreviewCursorView));
        previewCursorView.Child("Image", typeof(Image));
        var artboardPreview = previewPanel.Child("ArtboardPreview", typeof(ArtboardPreview), typeof(Image));
        artboardPreview.Child("RectMask2D", typeof(RectMask2D));
        artboardPreview.Child("Content");
        artboardPreview.Child("Children");
        }

        private static void BuildAnimationsPanel(GameObject ui)
        {
        var animationsPanel = ui.Child("AnimationsPanel", typeof(AnimationsPanel));
        animationsPanel.Child("HelpText", typeof(Text));
        animationsPanel.Child("CloseButton", typeof(Button));
        var animationPropertiesV = animationsPanel.Child("AnimationPropertiesView", typeof(AnimationPropertiesView));
        animationPropertiesV.Child("AnimationPropertiesListView", typeof(AnimationPropertiesListView));
        animationPropertiesV.Child("ListViewBase", typeof(ListViewBase));
        var animationTransitions = animationsPanel.Child("AnimationTransitionsView", typeof(AnimationTransitionsView));
        animationTransitions.Child("TweensScrollRect", typeof(ScrollRect));
        animationTransitions.Child("PropertyTransitionsListView", typeof(PropertyTransitionsListView));
        animationTransitions.Child("ListViewBase", typeof(ListViewBase));
        var transitionProperties = animationsPanel.Child("TransitionProperties", typeof(TransitionProperties), typeof(CanvasGroup));
        var speedNumericStepper = transitionProperties.Child("SpeedNumericStepper", typeof(NumericStepper));
        speedNumericStepper.Child("InputField", typeof(InputField));
        transitionProperties.Child("TransitionName", typeof(Text));
        transitionProperties.Child("DragValueChanger", typeof(DragValueChanger));
        animationsPanel.Child("TimeScale", typeof(TimeScale));
        }

        private static void BuildBindingsView(GameObject ui)
        {
        var bindingsView = ui.Child("BindingsView", typeof(BindingsView));
        bindingsView.Child("DirectionLabel", typeof(Text));
        bindingsView.Child("ItemNameText", typeof(Text));
        bindingsView.Child("EndEditButton", typeof(Button));
        bindingsView.Child("HelpText", typeof(Text));
        bindingsView.Child("Scrollbar", typeof(BindingsScrollbar), typeof(Scrollbar));
        var bindingsRuller = bindingsView.Child("BindingsRuller", typeof(BindingsRuller));
        var positionThumb = bindingsRuller.Child("PositionThumb", typeof(BindingsPositionThumb));
        positionThumb.Child("Text", typeof(Text));
        bindingsRuller.Child("KeyframesScrollRect", typeof(ScrollRect));
        var unlimitedScale = bindingsRuller.Child("UnlimitedScale", typeof(UnlimitedScale));
        unlimitedScale.Child("ScrollRect", typeof(ScrollRect));
        var bindingsLimits = bindingsView.Child("BindingsLimits", typeof(BindingsLimits), typeof(BindingsRuller));
        bindingsLimits.Child("MaxBound", typeof(BindingsLimit));
        bindingsLimits.Child("MinBound", typeof(BindingsLimit));
        var bindingsTitle = bindingsView.Child("BindingsTitle", typeof(BindingsTitle));
        var directionCombobox = bindingsTitle.Child("DirectionCombobox", typeof(ButtonComboBox));
        directionCombobox.Child("Button", typeof(Button));
        directionCombobox.Child("Combobox", typeof(Combobox));
        bindingsView.Child("BindingTools", typeof(BindingTools));
        bindingsView.Child("KeyframesListView", typeof(KeyframesListView));
        bindingsView.Child("BindingPropertiesListView", typeof(BindingPropertiesListView));
        }
    }
}
