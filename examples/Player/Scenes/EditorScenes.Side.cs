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
        private static void RegisterSideAssets()
        {
        }

        private static void BuildHierarchyView(GameObject ui)
        {
        var hierarchyView = ui.Child("HierarchyView", typeof(HierarchyView));
        hierarchyView.Child("TreeView", typeof(TreeView));
        var hierarchyDropSupport = hierarchyView.Child("HierarchyDropSupport", typeof(HierarchyDropSupport), typeof(TreeView));
        hierarchyDropSupport.Child("DropTarget", typeof(Image));
        }

        private static void BuildLibraryView(GameObject ui)
        {
        var libraryView = ui.Child("LibraryView", typeof(LibraryView));
        libraryView.Child("SymbolsListView", typeof(SymbolsListView));
        }

        private static void BuildSymbolPopup(GameObject ui)
        {
        var symbolPopup = ui.Child("SymbolPopup", typeof(SymbolPopup));
        symbolPopup.Child("SymbolPopupArtboards", typeof(SymbolPopupArtboards));
        }

        private static void BuildNotificationPanel(GameObject ui)
        {
        var notificationPanel = ui.Child("NotificationPanel", typeof(NotificationPanel));
        var notificationView = notificationPanel.Child("NotificationView", typeof(NotificationView), typeof(CanvasGroup));
        notificationView.Child("Text", typeof(Text));
        }

        private static void BuildPopupsView(GameObject ui)
        {
        var popupsView = ui.Child("PopupsView", typeof(PopupsView));
        var easingPopup = popupsView.Child("EasingPopup", typeof(EasingPopup));
        easingPopup.Child("CurveControlEnd", typeof(CurveControl));
        easingPopup.Child("CurveControlStart", typeof(CurveControl));
        easingPopup.Child("CurveContainer");
        easingPopup.Child("EasingPopupCurve", typeof(EasingPopupCurve), typeof(UILine));
        easingPopup.Child("ToggleGroup", typeof(ToggleGroup));
        var shareView = popupsView.Child("ShareView", typeof(ShareView));
        shareView.Child("ShareOnlineButton", typeof(Button));
        popupsView.Child("NoBindingObjectPopup", typeof(NoBindingObjectPopup));
        popupsView.Child("ColorPicker", typeof(ColorPicker));
        var chooseMediaFilePopup = popupsView.Child("ChooseMediaFilePopup", typeof(ChooseMediaFilePopup));
        chooseMediaFilePopup.Child("ChooseButton", typeof(Button));
        chooseMediaFilePopup.Child("RemoveButton", typeof(Button));
        var imageContainer = chooseMediaFilePopup.Child("ImageContainer", typeof(ProportionalImageContainer));
        imageContainer.Child("Image", typeof(Image));
        imageContainer.Child("SVGImage", typeof(SVGImage));
        chooseMediaFilePopup.Child("ChooseImageLabel", typeof(Text));
        chooseMediaFilePopup.Child("ClearTintButton", typeof(Button));
        chooseMediaFilePopup.Child("ImageEnabledToggle", typeof(Toggle));
        var transitionActionsPop = popupsView.Child("TransitionActionsPopup", typeof(TransitionActionsPopup));
        var actionItem = transitionActionsPop.Child("ActionItem", typeof(PopupActionItem));
        actionItem.Child("Text", typeof(Text));
        actionItem.Child("Button", typeof(Button));
        var externalActionPopupI = transitionActionsPop.Child("ExternalActionPopupItem", typeof(ExternalActionPopupItem));
        externalActionPopupI.Child("NameInputField", typeof(InputField));
        externalActionPopupI.Child("Text", typeof(Text));
        externalActionPopupI.Child("Button", typeof(Button));
        var internalActionPopupI = transitionActionsPop.Child("InternalActionPopupItem", typeof(InternalActionPopupItem));
        var buttonComboBox = internalActionPopupI.Child("ButtonComboBox", typeof(ButtonComboBox));
        buttonComboBox.Child("Button", typeof(Button));
        buttonComboBox.Child("Combobox", typeof(Combobox));
        internalActionPopupI.Child("Text", typeof(Text));
        internalActionPopupI.Child("Button", typeof(Button));
        var helpPopup = popupsView.Child("HelpPopup", typeof(HelpPopup));
        helpPopup.Child("TutorialsButton", typeof(Button));
        var supportButton = helpPopup.Child("SupportButton", typeof(ButtonParts), typeof(Button));
        supportButton.Child("Text", typeof(Text));
        }

        private static void BuildWorkspaceContextMenu(GameObject ui)
        {
        var workspaceContextMenu = ui.Child("WorkspaceContextMenu", typeof(WorkspaceContextMenu));
        var contextMenuPage = workspaceContextMenu.Child("ContextMenuPage", typeof(ContextMenuPage));
        contextMenuPage.Child("Separator");
        }
    }
}
