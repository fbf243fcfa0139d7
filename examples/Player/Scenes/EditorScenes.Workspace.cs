using Assets.Brabedex.Scripts.Controls;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Import;
using Assets.Brabedex.Scripts.Measurement;
using Assets.Brabedex.Scripts.MouseCursors;
using Assets.Brabedex.Scripts.Positioning;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.Transformations.Rotate;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views.Lines;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Common;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.ExternalEvents;
using Assets.Brabedex.Scripts.UI.Scrolling;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.WorkspaceTransitions;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Telriren.UnityUtils.UI;
using Brabedex.Scripts.AdobeXDImport;
using Brabedex.Scripts.Effects.Shadow;
using Brabedex.Scripts.SketchImport;
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.UI.Styles;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using UnityEngine.UI;
using geniikw.DataRenderer2D;

namespace Brabedex.Player.Scenes
{
    public static partial class EditorScenes
    {
        private static void RegisterWorkspaceAssets()
        {
            // Its origin is its artboard's top left corner, as the artboard's is, so that its rect is the artboard's.
            SceneBuilder.Prefab("Prefabs/UI/Artboard/ArtboardContainer", "ArtboardContainer", container => ((RectTransform)container.transform).pivot = new Vector2(0, 1), typeof(CanvasGroup), typeof(ArtboardViewContainer), typeof(ArtboardDragger));
            SceneBuilder.Prefab("Prefabs/UI/ItemFocusView", "ItemFocusView", focus =>
            {
                Rotaters(focus);
                // The pivot handle, which stands at the item's pivot.
                focus.Child("Anchor", typeof(Image), typeof(AnchorDragAndDropper)).Sized(12, 12);
                Resizer(focus);
            }, typeof(Image), typeof(ItemFocusView), typeof(ItemDragAndDropper));
            SceneBuilder.Prefab("Prefabs/UI/ArtboardFocusView", "ArtboardFocusView", focus =>
            {
                // The name stands a little above the artboard's top left corner, its icons at its left.
                var name = focus.Child("ArtboardName", typeof(Image), typeof(InputField), typeof(ArtboardName)).Sized(100, 20);
                var nameRect = (RectTransform)name.transform;
                nameRect.anchorMin = nameRect.anchorMax = nameRect.pivot = new Vector2(0, 1);
                nameRect.anchoredPosition = new Vector2(0, 24);
                name.GetComponent<InputField>().textComponent = name.Child("Text", typeof(Text)).Stretched().GetComponent<Text>();
                // A press doesn't select it (the arrow keys move the items): a click edits it, a drag moves the artboard.
                name.GetComponent<InputField>().navigation = new Navigation { mode = Navigation.Mode.None };
                name.Child("Icon", typeof(Image)).Sized(16, 16);
                name.Child("HomeIcon", typeof(Image)).Sized(16, 16);
                Resizer(focus);
                // Its frame lets the pointer through to the artboard, which takes the presses on it.
                PointerPassesThrough(focus);
            }, typeof(Image), typeof(ArtboardFocusView));
            // The guide lines are drawn over the workspace and let the pointer through to what lies under them.
            SceneBuilder.Prefab("Prefabs/Snapping/SnapLine", "SnapLine", PointerPassesThrough, typeof(Image), typeof(SnapLine));
            SceneBuilder.Prefab("Prefabs/Lines/MeasureLine", "MeasureLine", PointerPassesThrough, typeof(Image), typeof(MeasureLine));
            SceneBuilder.Prefab("Prefabs/Lines/DashedLine", "DashedLine", PointerPassesThrough, typeof(Image), typeof(DashedLine));
            SceneBuilder.Prefab("Prefabs/Common/Spacer", "Spacer", null, typeof(Spacer));
            SceneBuilder.Prefab("Prefabs/UI/RectangleFrame", "RectangleFrame", null, typeof(Image), typeof(RectangleFrame));
            SceneBuilder.Prefab("Prefabs/Effects/Shadow", "Shadow", null, typeof(Image), typeof(RectangleShadow));
            SceneBuilder.Prefab("Prefabs/UI/Actions/ArtboardTransitionView", "ArtboardTransitionView", view =>
            {
                view.Child("TransitionLine", typeof(UILine), typeof(TransitionLine));
                view.Child("ArrowIn", typeof(Image));
                view.Child("ChildrenLines");
            }, typeof(ArtboardTransitionView));
            SceneBuilder.Prefab("Prefabs/UI/Actions/InternalTransitionView", "InternalTransitionView", view =>
            {
                view.Child("TransitionLine", typeof(UILine), typeof(TransitionLine));
                view.Child("InternalTransitionThumb", typeof(Image), typeof(PlaceholderColors), typeof(InternalTransitionThumb));
                view.Child("ArrowIn", typeof(Image));
            }, typeof(InternalTransitionView));
            SceneBuilder.Prefab("Prefabs/UI/Actions/ArtboardExternalTransitionView", "ArtboardExternalTransitionView", view => view.Child("ChildrenLines"), typeof(ArtboardExternalTransitionView));
            SceneBuilder.Prefab("Prefabs/UI/Actions/ItemToTransitionLine", "ItemToTransitionLine", line =>
            {
                line.Child("GraphicColors", typeof(Image), typeof(GraphicColors));
                line.Child("ArrowOut", typeof(Image));
            }, typeof(UILine), typeof(ItemToTransitionLine));
        }

        private static void PointerPassesThrough(GameObject line)
        {
            line.GetComponent<Image>().raycastTarget = false;
        }

        // The transformation handles of a focus view: the four sides and the four corners.
        private static void Resizer(GameObject focus)
        {
            var resizer = focus.Child("Resizer", typeof(Resizer)).Stretched();
            foreach (var handle in new[] { "Left", "Right", "Bottom", "Top", "LeftBottom", "RightBottom", "LeftTop", "RightTop" })
            {
                resizer.Child(handle, typeof(Image), typeof(SizingRect), typeof(ResizerCursorItem)).Sized(8, 8);
            }
        }

        // The rotate handles of an item's focus view: just beyond its four corners, behind the resize handles.
        private static void Rotaters(GameObject focus)
        {
            foreach (var direction in new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(-1, 1), Vector2.one })
            {
                var rotater = focus.Child("Rotater", typeof(Image), typeof(RotaterPoint), typeof(RotaterCursorItem)).Sized(16, 16).Serialized<RotaterPoint>(nameof(RotaterPoint.Direction), direction);
                var rect = (RectTransform)rotater.transform;
                rect.anchorMin = rect.anchorMax = (direction + Vector2.one) / 2;
                rect.pivot = (Vector2.one - direction) / 2;
            }
        }

        private static void BuildWorkspace(GameObject ui)
        {
            var workspace = ui.Child("Workspace", typeof(SymbolsContoller), typeof(Workspace), typeof(Multiselection), typeof(DeleteManager), typeof(FocusManager), typeof(TargetManager), typeof(SymbolTargetManager), typeof(ImportFile), typeof(ItemsCreator), typeof(SketchImport), typeof(XDImport), typeof(BrabedexHotkeys), typeof(HandCursorChanger), typeof(KeyboardMovement), typeof(ExitOnDoubleClick)).Stretched();
            workspace.Child("WorkspaceBackground", typeof(Image), typeof(WorkspaceBackground)).Stretched();
            // Its scroll rect is the workspace's, which scrolls by the wheel only: a drag over the artboards selects.
            var scrollableContainer = workspace.Child("ScrollableContainer", typeof(WorkspaceScrollRect), typeof(ScrollableContainer)).Stretched();
            // The workspace and its scrollable container both drag the content with the mouse.
            var content = scrollableContainer.Child("Content", typeof(Canvas), typeof(GraphicRaycaster), typeof(MouseDragger));
            var scrollRect = scrollableContainer.GetComponent<WorkspaceScrollRect>();
            scrollRect.content = (RectTransform)content.transform;
            scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            content.Child("ArtboardsContainer", typeof(CanvasGroup), typeof(ArtboardsContainer));
            content.Child("Foreground");
            workspace.Child("ArtboardSelection", typeof(ArtboardSelection));
            var measurement = workspace.Child("MeasurementGuides", typeof(MeasurementGuides), typeof(GuideLines)).Stretched();
            measurement.Child("HorizontalText", typeof(Text));
            measurement.Child("VerticalText", typeof(Text));
            workspace.Child("TransitionsContainerView", typeof(CanvasGroup), typeof(TransitionsContainerView)).Stretched();
            workspace.Child("CreateExternalActionView", typeof(CreateExternalActionView));
            workspace.Child("FocusViews").Stretched();
            workspace.Child("SizingElements").Stretched();
            // The actions control stands in front of the focus views and their handles.
            var actions = workspace.Child("Actions", typeof(CanvasGroup), typeof(Actions));
            // The panel opens at the icon and stands its toggles one below the other.
            var actionsPanel = actions.Child("ActionsPanel", typeof(CanvasGroup), typeof(ActionsPanel)).Fitted().Sized(100, 0).At(20, 10);
            ((RectTransform)actionsPanel.transform).pivot = new Vector2(0, 1);
            var actionToggle = actionsPanel.Child("ActionToggle", typeof(Toggle), typeof(ActionToggle)).Sized(100, 20);
            actionToggle.GetComponent<Toggle>().targetGraphic = actionToggle.Child("Background", typeof(Image)).Stretched().GetComponent<Image>();
            actionToggle.GetComponent<Toggle>().graphic = actionToggle.Child("Checkmark", typeof(Image)).Sized(10, 10).GetComponent<Image>();
            actionToggle.Child("Text", typeof(Text)).Stretched();
            actionsPanel.Child("Spacer");
            actionsPanel.Child("SeparatorContainer").Sized(100, 6);
            // The icon stands right of the followed item's top right corner, beyond its rotate handle.
            actions.Child("ActionsIcon", typeof(Image)).Sized(20, 20).At(30, 0);
        }

        private static void BuildDocumentPath(GameObject ui)
        {
            // At the workspace's top left, below the top panel.
            var path = ui.Child("DocumentPathView", typeof(DocumentPathView)).Sized(400, 24);
            var pathRect = (RectTransform)path.transform;
            pathRect.anchorMin = pathRect.anchorMax = pathRect.pivot = new Vector2(0, 1);
            pathRect.anchoredPosition = new Vector2(PanelWidth + 10, -TopPanelHeight - 10);
            var part = path.Child("DocumentPathPart", typeof(Image), typeof(Toggle), typeof(ToggleParts), typeof(DocumentPathPart)).Sized(100, 24);
            part.Child("Label", typeof(Text));
            part.Child("Separator", typeof(Image));
        }
    }
}
