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
        private static void RegisterWorkspaceAssets()
        {
        }

        private static void BuildWorkspace(GameObject ui)
        {
        var workspace = ui.Child("Workspace", typeof(Workspace), typeof(Multiselection), typeof(DeleteManager), typeof(FocusManager), typeof(TargetManager), typeof(SymbolTargetManager), typeof(ImportFile), typeof(SymbolsContoller), typeof(ItemsCreator), typeof(SketchImport), typeof(XDImport));
        workspace.Child("MouseDragger", typeof(MouseDragger));
        workspace.Child("WorkspaceBackground", typeof(WorkspaceBackground), typeof(Image));
        var scrollableContainer = workspace.Child("ScrollableContainer", typeof(ScrollableContainer), typeof(InvertibleScrollRect));
        scrollableContainer.Child("MouseDragger", typeof(MouseDragger));
        scrollableContainer.Child("ArtboardsContainer", typeof(ArtboardsContainer));
        scrollableContainer.Child("Content");
        workspace.Child("GuideLines", typeof(GuideLines), typeof(MeasurementGuides));
        workspace.Child("MeasurementGuides", typeof(MeasurementGuides));
        workspace.Child("TransitionsContainerView", typeof(TransitionsContainerView), typeof(CanvasGroup));
        workspace.Child("CreateExternalActionView", typeof(CreateExternalActionView));
        var actions = workspace.Child("Actions", typeof(Actions), typeof(CanvasGroup));
        var actionsPanel = actions.Child("ActionsPanel", typeof(ActionsPanel), typeof(CanvasGroup));
        var actionToggle = actionsPanel.Child("ActionToggle", typeof(ActionToggle), typeof(Toggle));
        actionToggle.Child("Text", typeof(Text));
        actionsPanel.Child("Spacer");
        actionsPanel.Child("SeparatorContainer");
        actions.Child("ActionsIcon");
        workspace.Child("FocusViews");
        workspace.Child("SizingElements");
        }
    }
}
