using System;
using Assets.Brabedex.Scripts.Bindings;
using Assets.Brabedex.Scripts.Bindings.Properties;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Properties.Editing;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView;
using Assets.Brabedex.Scripts.UI.Animations.Properties;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.DistanceScaleControl;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.UI.Controls.UnlimitedScaleControl;
using Assets.Brabedex.Scripts.UI.Menu;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.UI.Animations.AnimationsList;
using Brabedex.Scripts.UI.FileMenu;
using SVGImporter;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    public static partial class EditorScenes
    {
        private const float TopPanelHeight = 40;
        private const float PreviewHeaderHeight = 30;
        private const float PreviewWidth = 320;
        private const float PreviewHeight = 520;
        private const float BottomPanelHeight = 220;
        private const float PanelRowHeight = 24;
        private const float TimelineWidth = 3000;

        // The keyframes of the bindings view and the lines between them.
        private static void RegisterPanelsAssets()
        {
            SceneBuilder.Prefab("Prefabs/Bindings/Keyframe", "Keyframe", keyframe =>
            {
                PanelIcon(keyframe, "Dynamic");
                PanelIcon(keyframe, "Static");
                PanelIcon(keyframe, "Discrete");
            }, typeof(CanvasGroup), typeof(Animator), typeof(KeyframeView)).Sized(10, 10);
            SceneBuilder.Prefab("Prefabs/Bindings/KeyframeConnection", "KeyframeConnection", null, typeof(Image), typeof(KeyframeConnectionView)).Sized(0, 2);
        }

        // The bar along the top of the window: the tools, undo and redo, the layer order, the preview,
        // bindings and transitions toggles, the file menu and the zoom.
        private static void BuildTopPanel(GameObject ui)
        {
            var topPanel = PanelTop(ui.Child("TopPanel", typeof(Image), typeof(TopPanel)), 0, TopPanelHeight);
            // The tools start beside the left panel.
            var x = PanelWidth;
            foreach (var name in new[] { "ArtboardButton", "RectangleButton", "TextButton", "UndoButton", "RedoButton", "CreateSymbolButton", "UpButton", "DownButton" })
            {
                PanelButton(topPanel, name, 32, 32).PanelAt(x += 36, 0);
            }
            foreach (var name in new[] { "PreviewToggle", "FileToggle", "BindingsToggle" })
            {
                PanelToggle(topPanel, name).PanelAt(x += 36, 0);
            }
            var animationsToggle = PanelToggle(topPanel, "AnimationsToggle", typeof(ToggleParts)).Sized(100, 32).PanelAt(x += 70, 0);
            animationsToggle.Child("Text", typeof(Text)).Stretched();
            PanelButton(topPanel, "HelpButton", 32, 32).PanelAt(x += 70, 0);
            PanelButton(topPanel, "ShareButton", 32, 32).PanelAt(x += 36, 0);
            PanelStepper(topPanel, "PercentsNumericStepper", typeof(PercentsNumericStepper)).PanelAt(x += 80, 0);

            // The menu wakes when the top panel shows it; its page shows when the menu opens and hangs from its top left
            // corner, so a submenu opens beside its entry.
            var fileMenu = topPanel.Child("FileMenu", typeof(FileContextMenu)).Inactive();
            var page = fileMenu.Child("ContextMenuPage", typeof(Image), typeof(ContextMenuPage), typeof(VerticalLayoutGroup)).Sized(200, 0).Inactive();
            page.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            var item = page.Child("ContextMenuItem", typeof(Image), typeof(BrabedexContextMenuItem), typeof(ContextMenuItem)).Sized(200, PanelRowHeight);
            item.Child("Text", typeof(Text)).Stretched();
            page.Child("Separator", typeof(Image)).Sized(200, 1);
        }

        // The window that plays the document: its header with the scale, the cursor, the background colour,
        // full screen and recording; the played artboard; the resize handles and the capture camera.
        private static void BuildPreviewPanel(GameObject ui)
        {
            var previewPanel = ui.Child("PreviewPanel", typeof(PreviewPanel), typeof(PreviewPanelStates)).Sized(PreviewWidth, PreviewHeight);
            ((RectTransform)previewPanel.transform).pivot = new Vector2(0, 1);
            previewPanel.Child("Background", typeof(Image)).Stretched().GetComponent<Image>().sprite = PanelSprite();
            PanelTop(previewPanel.Child("PreviewDragAndDropper", typeof(Image), typeof(PreviewDragAndDropper)), 0, PreviewHeaderHeight);

            var header = PanelTop(previewPanel.Child("PreviewHeader", typeof(PreviewHeader)), 0, PreviewHeaderHeight);
            PanelToggle(header, "FullScreenButton").Sized(24, 24).PanelAt(12, 0);
            var capture = PanelButton(header, "CaptureButton", 24, 24, typeof(CaptureButton)).PanelAt(40, 0);
            capture.Child("Icon", typeof(Image)).Stretched();
            capture.Child("IconCapture", typeof(Image), typeof(Animator)).Stretched();
            capture.Child("Text", typeof(Text)).Stretched();
            PanelButton(header, "ZoomButton", 24, 24).PanelAt(70, 0);
            PanelStepper(header, "PercentsNumericStepper", typeof(PercentsNumericStepper), typeof(CanvasGroup)).PanelAt(130, 0);
            var cursorSwitcher = PanelToggle(header, "PreviewCursorSwitcher", typeof(PreviewCursorSwitcher)).Sized(40, 24).PanelAt(200, 0);
            PanelIcon(cursorSwitcher, "Icon");
            cursorSwitcher.Child("Text", typeof(Text)).Stretched();
            var cursors = header.Child("Cursors", typeof(Image), typeof(ToggleGroup)).Sized(100, 3 * PanelRowHeight).PanelAt(200, -2 * PanelRowHeight);
            var y = PanelRowHeight;
            foreach (var cursor in new[] { PreviewCursorType.Touch, PreviewCursorType.Arrow, PreviewCursorType.Hidden })
            {
                var cursorItem = PanelToggle(cursors, cursor.ToString(), typeof(PreviewCursorItem)).Sized(100, PanelRowHeight).PanelAt(0, y -= PanelRowHeight)
                    .Serialized<PreviewCursorItem>(nameof(PreviewCursorItem.Cursor), cursor);
                cursorItem.GetComponent<Toggle>().group = cursors.GetComponent<ToggleGroup>();
                PanelIcon(cursorItem, "Arrow");
                cursorItem.Child("Text", typeof(Text)).Stretched();
            }
            var colorButton = PanelButton(header, "PreviewColorButton", 24, 24, typeof(PreviewColorButton)).PanelAt(250, 0);
            colorButton.Child("Icon", typeof(SVGImage)).Stretched();
            PanelButton(header, "CloseButton", 24, 24).PanelAt(295, 0);

            var artboard = previewPanel.Child("ArtboardPreview", typeof(Image), typeof(RectMask2D), typeof(ArtboardPreview)).Sized(PreviewWidth, PreviewHeight - PreviewHeaderHeight);
            var artboardRect = (RectTransform)artboard.transform;
            artboardRect.anchorMin = artboardRect.anchorMax = artboardRect.pivot = new Vector2(0, 1);
            artboardRect.anchoredPosition = new Vector2(0, -PreviewHeaderHeight);
            ItemContent(artboard);

            // The handles along the window's sides and at its corners, 8 wide across the edge.
            var resizer = previewPanel.Child("PreviewResizer", typeof(CanvasGroup), typeof(PreviewResizer)).Stretched();
            var handles = new[] { "Left", "Right", "Bottom", "Top", "LeftBottom", "RightBottom", "LeftTop", "RightTop" };
            var directions = new[] { Vector2.left, Vector2.right, Vector2.down, Vector2.up, -Vector2.one, new Vector2(1, -1), new Vector2(-1, 1), Vector2.one };
            for (var i = 0; i < handles.Length; i++)
            {
                var handle = (RectTransform)resizer.Child(handles[i], typeof(Image)).transform;
                var side = directions[i];
                handle.anchorMin = new Vector2(side.x == 0 ? 0 : (side.x + 1) / 2, side.y == 0 ? 0 : (side.y + 1) / 2);
                handle.anchorMax = new Vector2(side.x == 0 ? 1 : (side.x + 1) / 2, side.y == 0 ? 1 : (side.y + 1) / 2);
                handle.sizeDelta = new Vector2(side.x == 0 ? 0 : 8, side.y == 0 ? 0 : 8);
            }
            // The camera that records the played artboard wakes when the preview panel does.
            previewPanel.Child("NatCorderCapture", typeof(Camera), typeof(CaptureCamera), typeof(NatCorderCapture)).Inactive();
            previewPanel.Child("PreviewCursorChanger", typeof(PreviewCursorChanger)).Stretched();
            var cursorView = previewPanel.Child("PreviewCursorView", typeof(PreviewCursorView))
                .Serialized<PreviewCursorView>(nameof(PreviewCursorView.ArrowCursor), PanelSprite())
                .Serialized<PreviewCursorView>(nameof(PreviewCursorView.ArrowCursorPressed), PanelSprite())
                .Serialized<PreviewCursorView>(nameof(PreviewCursorView.TouchCursor), PanelSprite())
                .Serialized<PreviewCursorView>(nameof(PreviewCursorView.TouchCursorPressed), PanelSprite());
            cursorView.Child("Image", typeof(Image));
        }

        // The timeline of the selected transition: the animated properties on the left, their bars on the
        // time scale on the right, and the transition's speed.
        private static void BuildAnimationsPanel(GameObject ui)
        {
            var panel = PanelBottom(ui.Child("AnimationsPanel", typeof(Image), typeof(AnimationsPanel)), BottomPanelHeight);
            panel.Child("HelpText", typeof(Text)).Stretched();
            // The close button stands on the panel's top left corner, over the workspace.
            var close = (RectTransform)PanelButton(panel, "CloseButton", 20, 20).transform;
            close.anchorMin = close.anchorMax = new Vector2(0, 1);
            close.pivot = Vector2.zero;

            var properties = PanelSide(panel.Child("AnimationPropertiesView", typeof(AnimationPropertiesView)), 0, 200, PanelRowHeight);
            var propertiesList = properties.Child("AnimationPropertiesListView", typeof(AnimationPropertiesListView)).Stretched();
            var propertyItem = PanelRow(PanelScroll(propertiesList, "ScrollRect", false, true).Child("PropertyItem", typeof(Image), typeof(PropertyItem)), PanelRowHeight);
            propertyItem.Child("Background", typeof(Image)).Stretched();
            propertyItem.Child("PropertyName", typeof(Text)).Stretched();
            propertyItem.Child("ItemName", typeof(Text)).Stretched();

            var transitions = PanelSide(panel.Child("AnimationTransitionsView", typeof(AnimationTransitionsView)), 200, 0, PanelRowHeight);
            // The bars scroll across the time scale's length; the rows scroll down with the properties.
            var tweens = PanelScroll(transitions, "TweensScrollRect", true, false);
            ((RectTransform)tweens.transform).sizeDelta = new Vector2(TimelineWidth, 0);
            var transitionsList = tweens.Child("PropertyTransitionsListView", typeof(PropertyTransitionsListView)).Stretched();
            var row = PanelRow(PanelScroll(transitionsList, "ScrollRect", false, true).Child("PropertyTransitionView", typeof(Image), typeof(PropertyTransitionView)), PanelRowHeight);
            var background = row.Child("AnimationPropertyBackground", typeof(AnimationPropertyBackground)).Stretched();
            background.Child("Line", typeof(Image)).Stretched();
            background.Child("Text", typeof(Text)).Stretched();
            var handle = PanelBar(row.Child("PropertyTransitionHandle", typeof(Image), typeof(PropertyTransitionHandle)));
            handle.Child("Text", typeof(Text)).Stretched();
            var leftBorder = PanelBorder(handle, "EasingBorderLeft", -1, typeof(EasingBorderMask));
            leftBorder.Child("Mask", typeof(RectMask2D)).Stretched();
            // The end's side stands at the bar's end, so it keeps its place as the bar's width follows it.
            var rightBorder = (RectTransform)PanelBorder(handle, "EasingBorderRight", 1).transform;
            rightBorder.anchorMin = rightBorder.anchorMax = new Vector2(1, 0.5f);
            handle.Child("Separator", typeof(Image)).Sized(2, PanelRowHeight);
            handle.Child("BorderInfinite", typeof(Image)).Sized(8, PanelRowHeight);
            var defaultTime = PanelBar(row.Child("PropertyTransitionHandleDefaultTime", typeof(Image), typeof(PropertyTransitionHandleDefaultTime)));
            PanelBorder(defaultTime, "EasingBorderRight", 1);

            // The transition's header over the properties' column, the time scale over the bars'.
            var transition = PanelTop(panel.Child("TransitionProperties", typeof(CanvasGroup), typeof(TransitionProperties)), 0, PanelRowHeight);
            ((RectTransform)transition.transform).anchorMax = new Vector2(0, 1);
            ((RectTransform)transition.transform).pivot = new Vector2(0, 1);
            ((RectTransform)transition.transform).sizeDelta = new Vector2(200, PanelRowHeight);
            transition.Child("TransitionName", typeof(Text)).Sized(100, PanelRowHeight).PanelAt(50, 0);
            PanelStepper(transition, "SpeedNumericStepper", typeof(NumericStepper)).PanelAt(150, 0);
            transition.Child("DragValueChanger", typeof(Image), typeof(DragValueChanger)).Sized(20, PanelRowHeight).PanelAt(110, 0);

            var timeScale = PanelTop(panel.Child("TimeScale", typeof(TimeScale)), 0, PanelRowHeight, 200);
            var timeItem = PanelScroll(timeScale, "ScrollRect", true, false).Child("TimeScaleItem", typeof(TimeScaleItem)).Sized(100, PanelRowHeight);
            timeItem.Child("TimeText", typeof(Text)).Stretched();
        }

        // The scroll bindings of the edited item: its scroll direction, the ruler with the position thumb,
        // the scroll limits and the keyframes of each bound property.
        private static void BuildBindingsView(GameObject ui)
        {
            var bindings = PanelBottom(ui.Child("BindingsView", typeof(Image), typeof(BindingsView)), BottomPanelHeight);
            bindings.Child("HelpText", typeof(Text)).Stretched();
            // The header row along the top, above the ruler.
            var header = (BottomPanelHeight - PanelRowHeight) / 2;
            bindings.Child("DirectionLabel", typeof(Text)).Sized(100, PanelRowHeight).PanelAt(50, header);
            bindings.Child("ItemNameText", typeof(Text)).Sized(100, PanelRowHeight).PanelAt(150, header);
            PanelButton(bindings, "EndEditButton", 80, 20).PanelAt(250, header);

            var title = PanelTop(bindings.Child("BindingsTitle", typeof(BindingsTitle)), 0, PanelRowHeight);
            var comboBox = title.Child("DirectionCombobox", typeof(ButtonComboBox)).Sized(150, 20).PanelAt(420, 0);
            var comboButton = PanelButton(comboBox, "Button", 150, 20);
            comboButton.Child("Text", typeof(Text)).Stretched();
            var combobox = comboBox.Child("Combobox", typeof(Combobox));
            combobox.GetComponent<Combobox>().ToggleButton = comboButton.GetComponent<Button>();
            var directions = combobox.Child("ListView", typeof(Image), typeof(ListView)).Sized(150, 2 * PanelRowHeight);
            PanelRow(PanelScroll(directions, "ScrollRect", false, true).Child("Item", typeof(Image), typeof(ListViewStringComponent)), PanelRowHeight)
                .Child("Text", typeof(Text)).Stretched();

            var ruller = PanelSide(bindings.Child("BindingsRuller", typeof(Image), typeof(BindingsRuller), typeof(BindingsLimits)), 200, 0, PanelRowHeight);
            var scale = PanelTop(ruller.Child("UnlimitedScale", typeof(UnlimitedScale)), 0, PanelRowHeight);
            var scaleItem = PanelScroll(scale, "ScrollRect", true, false).Child("DistanceScaleItem", typeof(DistanceScaleItem)).Sized(BindingsRuller.ItemPixelsWidth, PanelRowHeight);
            // The scale has no ends: its scroll is unrestricted.
            scale.GetComponentInChildren<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;
            scaleItem.Child("Text", typeof(Text)).Stretched();
            scale.Serialized<UnlimitedScale>(nameof(UnlimitedScale.DefaultItem), scaleItem.GetComponent<DistanceScaleItem>());
            var keyframes = PanelSide(ruller.Child("KeyframesView", typeof(KeyframesView)), 0, 0, PanelRowHeight);
            var keyframesScroll = keyframes.Child("KeyframesScrollRect", typeof(ScrollRect), typeof(KeyframesListView)).Stretched();
            var keyframesContent = PanelScrollContent(keyframesScroll, false, true);
            keyframesContent.transform.parent.gameObject.With(typeof(KeyframesViewport));
            var keyframesItem = PanelRow(keyframesContent.Child("KeyframesListViewItem", typeof(KeyframesListViewItem)), PanelRowHeight);
            keyframesItem.Child("Background", typeof(Image)).Stretched();
            keyframesItem.Child("NewKeyframeArea", typeof(Image), typeof(NewKeyframeArea)).Stretched();
            // The marker that follows the pointer over the area lets the pointer through to the area.
            var tempKeyframe = keyframesItem.Child("TempKeyframe", typeof(Image), typeof(TempKeyframe)).Sized(10, 10);
            PointerPassesThrough(tempKeyframe);
            PointerPassesThrough(tempKeyframe.Child("Line", typeof(Image)).Sized(1, 0));
            foreach (var name in new[] { "Connections", "Keyframes" })
            {
                // The keyframes stand at their scroll positions from the row's left side, the ruler's zero.
                var container = (RectTransform)keyframesItem.Child(name).transform;
                container.anchorMin = container.anchorMax = new Vector2(0, 0.5f);
            }
            // The ruler's zero lies at the left of its scrolls' views, as the thumb's positions do.
            foreach (var viewport in new[] { scaleItem.transform.parent.parent, keyframesContent.transform.parent })
            {
                ((RectTransform)viewport).pivot = new Vector2(0, 1);
            }
            var thumb = ruller.Child("PositionThumb", typeof(Image), typeof(BindingsPositionThumb)).Sized(40, PanelRowHeight);
            thumb.Child("Text", typeof(Text)).Stretched();
            thumb.Child("DragPanel", typeof(Image)).Stretched();
            ruller.Child("MaxBound", typeof(Image), typeof(BindingsLimit)).Sized(2, 0);
            ruller.Child("MinBound", typeof(Image), typeof(BindingsLimit)).Sized(2, 0);

            var scrollbar = (RectTransform)bindings.Child("Scrollbar", typeof(Image), typeof(Scrollbar), typeof(BindingsScrollbar)).transform;
            scrollbar.anchorMin = scrollbar.pivot = Vector2.zero;
            scrollbar.anchorMax = new Vector2(1, 0);
            scrollbar.sizeDelta = new Vector2(0, 10);
            bindings.Child("BindingTools", typeof(BindingTools));

            var propertiesList = PanelSide(bindings.Child("BindingPropertiesListView", typeof(BindingPropertiesListView)), 0, 200, PanelRowHeight);
            var propertyItem = PanelRow(PanelScroll(propertiesList, "ScrollRect", false, true).Child("BindingPropertyItem", typeof(Image), typeof(BindingPropertyItem)), PanelRowHeight);
            propertyItem.Child("Background", typeof(Image)).Stretched();
            propertyItem.Child("PropertyName", typeof(Text)).Stretched();
            propertyItem.Child("ItemName", typeof(Text)).Stretched();

            // The notice over the workspace while the user picks the item whose scroll to bind.
            var prepare = PanelTop(ui.Child("PrepareBindingsView", typeof(Image), typeof(PrepareBindingsView)), TopPanelHeight, 40);
            PanelButton(prepare, "CancelButton", 80, 20);
        }

        // Across the top of its parent, below the given offset, from the given left offset to its right side.
        private static GameObject PanelTop(GameObject gameObject, float top, float height, float left = 0)
        {
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(1, 1);
            rect.pivot = new Vector2(0.5f, 1);
            rect.sizeDelta = new Vector2(-left, height);
            rect.anchoredPosition = new Vector2(left / 2, -top);
            return gameObject;
        }

        // Along the bottom of the UI, between the side panels.
        private static GameObject PanelBottom(GameObject gameObject, float height)
        {
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = new Vector2(0, 0);
            rect.anchorMax = new Vector2(1, 0);
            rect.pivot = new Vector2(0.5f, 0);
            rect.sizeDelta = new Vector2(-2 * PanelWidth, height);
            return gameObject;
        }

        // Over the height of its parent below a header; from left, and either right up to its parent's
        // right side (width 0) or of the given width.
        private static GameObject PanelSide(GameObject gameObject, float left, float width, float top)
        {
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = new Vector2(0, 0);
            rect.anchorMax = new Vector2(width == 0 ? 1 : 0, 1);
            rect.pivot = new Vector2(0, 1);
            rect.sizeDelta = new Vector2(width == 0 ? -left : width, -top);
            rect.anchoredPosition = new Vector2(left, -top);
            return gameObject;
        }

        // A list's row template at the top of its list's content; rows follow one under another. Its
        // origin is its left side, where the timelines start.
        private static GameObject PanelRow(GameObject gameObject, float height)
        {
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(1, 1);
            rect.pivot = new Vector2(0, 1);
            rect.sizeDelta = new Vector2(0, height);
            return gameObject;
        }

        // A timeline bar, its position its start time, growing to the right.
        private static GameObject PanelBar(GameObject gameObject)
        {
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0, 0.5f);
            rect.sizeDelta = new Vector2(0, PanelRowHeight);
            return gameObject;
        }

        // A side of a timeline bar that drags its start (-1) or its end (1).
        private static GameObject PanelBorder(GameObject bar, string name, float direction, params Type[] components)
        {
            var border = bar.Child(name, typeof(Image), typeof(EasingBorder)).With(components).Sized(8, PanelRowHeight)
                .Serialized<EasingBorder>(nameof(EasingBorder.Direction), direction);
            var rect = (RectTransform)border.transform;
            rect.anchorMin = rect.anchorMax = new Vector2(0, 0.5f);
            PanelIcon(border, "Icon");
            return border;
        }

        private static GameObject PanelAt(this GameObject gameObject, float x, float y)
        {
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = rect.anchorMax = new Vector2(0, 0.5f);
            rect.anchoredPosition = new Vector2(x, y);
            return gameObject;
        }

        private static GameObject PanelButton(GameObject parent, string name, float width, float height, params Type[] components)
        {
            var button = parent.Child(name, typeof(Image), typeof(Button)).Sized(width, height).With(components);
            button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
            return button;
        }

        private static GameObject PanelToggle(GameObject parent, string name, params Type[] components)
        {
            var toggle = parent.Child(name, typeof(Image), typeof(Toggle)).Sized(32, 32).With(components);
            toggle.GetComponent<Toggle>().targetGraphic = toggle.GetComponent<Image>();
            return toggle;
        }

        // A number with its input field and the buttons that step it.
        private static GameObject PanelStepper(GameObject parent, string name, params Type[] components)
        {
            var stepper = parent.Child(name, components).Sized(70, PanelRowHeight);
            var input = stepper.Child("InputField", typeof(Image), typeof(InputField)).Sized(50, PanelRowHeight).PanelAt(25, 0);
            input.GetComponent<InputField>().textComponent = input.Child("Text", typeof(Text)).Stretched().GetComponent<Text>();
            PanelButton(stepper, "UpButton", 20, PanelRowHeight / 2).PanelAt(60, PanelRowHeight / 4);
            PanelButton(stepper, "DownButton", 20, PanelRowHeight / 2).PanelAt(60, -PanelRowHeight / 4);
            return stepper;
        }

        // A scroll area over its parent; its content, which the caller fills, starts at its top left.
        private static GameObject PanelScroll(GameObject parent, string name, bool horizontal, bool vertical)
        {
            var scroll = parent.Child(name, typeof(Image), typeof(ScrollRect)).Stretched();
            return PanelScrollContent(scroll, horizontal, vertical);
        }

        private static GameObject PanelScrollContent(GameObject scroll, bool horizontal, bool vertical)
        {
            var viewport = scroll.Child("Viewport", typeof(Image), typeof(RectMask2D)).Stretched();
            // A list down grows down from the top and is as wide as the view; a list across grows to the right.
            var content = viewport.Child("Content");
            var rect = (RectTransform)content.transform;
            rect.anchorMin = vertical ? new Vector2(0, 1) : Vector2.zero;
            rect.anchorMax = vertical ? Vector2.one : new Vector2(0, 1);
            rect.pivot = new Vector2(0, 1);
            rect.sizeDelta = Vector2.zero;
            var scrollRect = scroll.GetComponent<ScrollRect>();
            scrollRect.horizontal = horizontal;
            scrollRect.vertical = vertical;
            scrollRect.viewport = (RectTransform)viewport.transform;
            scrollRect.content = rect;
            return content;
        }

        // An icon that shows one sprite for each state of a button.
        private static GameObject PanelIcon(GameObject parent, string name)
        {
            var icon = parent.Child(name, typeof(Image), typeof(ButtonIcon)).Stretched();
            var sprites = new Sprite[Enum.GetValues(typeof(Assets.Brabedex.Scripts.UI.Controls.Styles.ButtonState)).Length];
            for (var i = 0; i < sprites.Length; i++)
            {
                sprites[i] = PanelSprite();
            }
            return icon.Serialized<ButtonIcon>("_sprites", sprites);
        }

        // The art is not to be had: a blank placeholder.
        private static Sprite PanelSprite()
        {
            return Sprite.Create(new Texture2D(32, 32), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));
        }
    }
}
