/*
 * Builds in code the side parts of the editor's UI under a given root: the left panel with its
 * layers, library and assets tabs, the symbol popup, notifications, the popups over the workspace,
 * the workspace context menu, and the right properties panel with its align and distribute bar.
 * Each Build method adds a tree of named child objects with their components. Small chaining
 * helpers such as Row, Below, Docked, ScrollList, Toggle, TextInput and TextButton place and wire
 * these objects by setting RectTransform anchors, pivots, sizes and positions. RowHeight and
 * PanelWidth are the shared measures. BuildLibraryView finds the panel that BuildHierarchyView
 * makes, so it must be called after it.
 */
using Assets.Brabedex.Scripts.Bindings.UI;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.NewUIWidgetsAdditions.ColorPicker;
using Assets.Brabedex.Scripts.NewUIWidgetsAdditions.SearchList;
using Assets.Brabedex.Scripts.Positioning;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Properties.Editing;
using Assets.Brabedex.Scripts.Properties.Symbol;
using Assets.Brabedex.Scripts.Properties.Media;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.UI.Hierarchy;
using Assets.Brabedex.Scripts.UI.Popups;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Brabedex.Scripts.Library.List;
using Brabedex.Scripts.Mirror;
using Brabedex.Scripts.Notification;
using Brabedex.Scripts.Properties.Media;
using Brabedex.Scripts.UI.ColorPicker;
using Brabedex.Scripts.UI.Popups;
using SVGImporter;
using UIWidgets;
using geniikw.DataRenderer2D;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    public static partial class EditorScenes
    {
        /// <summary>
        /// Height of each list row, tab strip, property row and the align bar. Below also uses it
        /// as the header height that a tab's view sits under.
        /// </summary>
        private const float RowHeight = 24;
        /// <summary>
        /// Width of both docked side panels. BuildAlignAndDistribute also derives its first button
        /// position from it.
        /// </summary>
        private const float PanelWidth = 240;

        private static void RegisterSideAssets()
        {
        }

        // The left panel, below the top panel: its tabs show the layers, the symbols library or the assets.
        private static void BuildHierarchyView(GameObject ui)
        {
            var panel = ui.Child("HierarchyAndLibrary", typeof(Image), typeof(HierarchyAndLibrary));
            // A docked x of 0 sets the anchors and the pivot at the UI's left edge, so the panel
            // lies against that edge.
            Docked(panel, 0, PanelWidth);
            // The tab strip is one row high across the panel's top, and the views below are pushed
            // down by the same RowHeight.
            var tabs = Row(panel.Child("Tabs", typeof(ToggleGroup)), RowHeight).GetComponent<ToggleGroup>();
            // Index 0 starts on, so the document tab is selected first; the other two start off.
            Tab(tabs, "DocumentToggle", 0, true);
            Tab(tabs, "LibraryToggle", 1, false);
            Tab(tabs, "ResourcesToggle", 2, false);

            // The layers view fills the panel under the tab strip.
            var hierarchyView = Below(panel.Child("HierarchyView", typeof(HierarchyView)), RowHeight);
            var tree = hierarchyView.Child("TreeView", typeof(TreeView), typeof(HierarchyDropSupport), typeof(HierarchyDragSupport)).Stretched();
            // The manual scroller is passed to ScrollList as an extra component on the scroll
            // area, next to its ScrollRect.
            var content = ScrollList(tree, typeof(ScrollRectManualScroller));
            // Row template of the tree: one RowHeight high across the content's top, with drop and
            // drag handlers per node.
            var row = Row(content.Child("HierarchyViewComponent", typeof(Image), typeof(HierarchyViewComponent), typeof(HierarchyNodeDropSupport), typeof(HierarchyItemDragSupport)), RowHeight);
            row.Child("Selection", typeof(Image)).Stretched();
            row.Child("Focus", typeof(Image)).Stretched();
            // Offsets are from the row's centre, and the row is 240 wide (-120 to 120). The
            // 16-wide toggle at -110 spans -118 to -102, and the icon at -90 follows it.
            row.Child("Toggle", typeof(Image), typeof(Button)).Sized(16, 16).At(-110, 0);
            row.Child("ItemIcon", typeof(Image), typeof(LayoutElement), typeof(HierarchyIcon)).Sized(16, 16).At(-90, 0)
                .Serialized<HierarchyIcon>("_symbol", BlankSprite())
                .Serialized<HierarchyIcon>("_text", BlankSprite());
            // The name is edited after a double click; until then the row takes the pointer.
            var name = TextInput(row, "Text", typeof(CanvasGroup), typeof(LayoutElement), typeof(HierarchyText));
            // A preferred width of 150 is given through the LayoutElement; the field's own size
            // comes from TextInput.
            name.GetComponent<LayoutElement>().preferredWidth = 150;
            name.GetComponent<CanvasGroup>().interactable = false;
            name.GetComponent<CanvasGroup>().blocksRaycasts = false;
            // The lock toggle (centred at 90) and the visibility toggle (at 110) sit at the row's
            // right end, mirroring the toggle and icon at its left.
            HierarchyToggle(row, "LockToggle", 90);
            HierarchyToggle(row, "HiddenToggle", 110);
            // A 2-high strip at the top of the content, added after the row template.
            Row(content.Child("DropTarget", typeof(Image)), 2);

            var dragView = hierarchyView.Child("HierarchyDragView", typeof(HierarchyDragView));
            // The item shown while dragging is 200 by RowHeight, with a Text child for its label.
            dragView.Child("HierarchyDragItem", typeof(Image), typeof(HierarchyDragItem)).Sized(200, RowHeight).Child("Text", typeof(Text));

            // The assets view takes the same place as the layers view under the tabs.
            var assets = Below(panel.Child("AssetsView", typeof(AssetsView)), RowHeight);
            var assetRow = Row(ScrollList(assets).Child("AssetsViewComponent", typeof(Image), typeof(AssetsViewComponent), typeof(AssetsItemContextMenu), typeof(AssetDragSupport)), RowHeight);
            assetRow.Child("Text", typeof(Text));
        }

        // The library, a tab of the left panel built by BuildHierarchyView.
        private static void BuildLibraryView(GameObject ui)
        {
            // Find returns null when BuildHierarchyView has not run on this ui. The .gameObject
            // access then throws, so the call order matters.
            var panel = ui.transform.Find("HierarchyAndLibrary").gameObject;
            // Stacked with the layers and assets views in the same space under the tab strip.
            var libraryView = Below(panel.Child("LibraryView", typeof(LibraryView)), RowHeight);
            var list = libraryView.Child("SymbolsListView", typeof(SymbolsListView)).Stretched();
            var row = Row(ScrollList(list).Child("SymbolListViewItem", typeof(Image), typeof(SymbolListViewItem), typeof(SymbolContextMenu)), RowHeight);
            // The icon at the row's left, the name after it; the row's right end is free.
            row.Child("Icon", typeof(Image), typeof(ButtonIcon)).Sized(16, 16).At(-108, 0)
                .Serialized<ButtonIcon>("_sprites", BlankSprites(6));
            // The name's field hands its clicks and drags on to the row.
            TextInput(row, "Name", typeof(SymbolListViewItemEventsForwarder)).At(-20, 0);
        }

        /// <summary>
        /// Lays out the symbol popup: an artboards area stretched over the popup, holding one
        /// artboard view template made of a name text, an artboard area and a selection image both
        /// stretched over it.
        /// </summary>
        private static void BuildSymbolPopup(GameObject ui)
        {
            // Child is called with no size here, so the popup keeps whatever size Child gives it.
            var symbolPopup = ui.Child("SymbolPopup", typeof(SymbolPopup));
            var artboards = symbolPopup.Child("SymbolPopupArtboards", typeof(SymbolPopupArtboards)).Stretched();
            var artboard = artboards.Child("SymbolPopupArtboardView", typeof(SymbolPopupArtboardView));
            artboard.Child("ArtboardName", typeof(Text));
            artboard.Child("Artboard").Stretched();
            artboard.Child("TargetSelection", typeof(Image)).Stretched();
        }

        private static void BuildNotificationPanel(GameObject ui)
        {
            // A fixed 400 by 30 strip. Its single view fills it and starts inactive, so nothing
            // shows until a notification turns it on.
            var notificationPanel = ui.Child("NotificationPanel", typeof(NotificationPanel)).Sized(400, 30);
            var notificationView = notificationPanel.Child("NotificationView", typeof(Image), typeof(CanvasGroup), typeof(NotificationView)).Stretched().Inactive();
            notificationView.Child("Text", typeof(Text)).Stretched();
        }

        // The popups over the workspace; PopupsView wakes them all and hides them when it starts.
        private static void BuildPopupsView(GameObject ui)
        {
            // The popups host stretches over the whole UI; each popup below is given its own fixed
            // size.
            var popupsView = ui.Child("PopupsView", typeof(PopupsView)).Stretched();

            var easingPopup = popupsView.Child("EasingPopup", typeof(Image), typeof(EasingPopup)).Sized(300, 200);
            // The curve on the left, its origin and its start at its bottom left corner, its end at its top right one;
            // the presets in a column on the right.
            var curveContainer = easingPopup.Child("CurveContainer").Sized(100, 100).At(-130, -50);
            ((RectTransform)curveContainer.transform).pivot = Vector2.zero;
            // CurveStart and CurveEnd are zero-sized points at the container's corners. They give
            // the curve's ends in the container's space.
            Corner(curveContainer.Child("CurveStart"), Vector2.zero);
            Corner(curveContainer.Child("CurveEnd"), Vector2.one);
            // The two 8-by-8 handles are added without positions here.
            curveContainer.Child("CurveControlStart", typeof(Image), typeof(CurveControl)).Sized(8, 8);
            curveContainer.Child("CurveControlEnd", typeof(Image), typeof(CurveControl)).Sized(8, 8);
            // The curve only shows the shape: the pointer goes to the controls.
            var curve = curveContainer.Child("EasingPopupCurve", typeof(UILine), typeof(EasingPopupCurve)).Stretched().GetComponent<UILine>();
            curve.raycastTarget = false;
            // Two points are pushed, one for each end of the line, with default positions.
            curve.line.Push(new Point());
            curve.line.Push(new Point());
            // Fitted stacks the preset toggles and sizes the column's height to them, so the 0
            // height from Sized is replaced once layout runs.
            var presets = easingPopup.Child("ToggleGroup", typeof(ToggleGroup)).Fitted().Sized(80, 0).At(80, 50).GetComponent<ToggleGroup>();
            ((RectTransform)presets.transform).pivot = new Vector2(0.5f, 1);
            // With switch-off allowed, the group lets every preset toggle be off, so no preset has
            // to be on.
            presets.allowSwitchOff = true;
            // One toggle per EasingPreset value, in the order GetValues returns. Each is named
            // from the value's name, so a preset Linear gives LinearToggle.
            foreach (EasingPreset preset in System.Enum.GetValues(typeof(EasingPreset)))
            {
                var toggle = Toggle(presets.gameObject, preset + "Toggle", typeof(EasingToggle));
                // The toggle stores its preset, so a choice in the group can be mapped back to an
                // EasingPreset.
                toggle.GetComponent<EasingToggle>().Preset = preset;
                toggle.GetComponent<Toggle>().group = presets;
                toggle.Child("Label", typeof(Text)).Stretched();
            }

            var shareView = popupsView.Child("ShareView", typeof(Image), typeof(ShareView)).Sized(300, 150);
            // Three buttons in a column at y 40, 0 and -40, each 20 high, leaving 20 between them.
            TextButton(shareView, "AndroidButton").At(0, 40);
            TextButton(shareView, "IOSButton");
            TextButton(shareView, "ShareOnlineButton").At(0, -40);

            popupsView.Child("NoBindingObjectPopup", typeof(Image), typeof(NoBindingObjectPopup)).Sized(300, 60);
            // The picker and its pipette sit on one object; the pipette button and the hex field
            // are its children.
            var colorPicker = popupsView.Child("ColorPicker", typeof(Image), typeof(ColorPicker), typeof(ColorPickerPipette)).Sized(250, 300);
            TextButton(colorPicker, "PipetteButton");
            // The hex input is nested under its own ColorPickerHex object rather than directly
            // under the picker.
            TextInput(colorPicker.Child("ColorPickerHex", typeof(ColorPickerHex)), "InputField");

            var chooseMedia = popupsView.Child("ChooseMediaFilePopup", typeof(Image), typeof(ChooseMediaFilePopup)).Sized(250, 300);
            // The image at the top with its label below it, then the buttons and the toggle two by two.
            var imageContainer = chooseMedia.Child("ImageContainer", typeof(Image), typeof(Button), typeof(ProportionalImageContainer)).Sized(200, 200).At(0, 40);
            imageContainer.Child("Image", typeof(Image));
            imageContainer.Child("SVGImage", typeof(SVGImage));
            chooseMedia.Child("ChooseImageLabel", typeof(Text)).Sized(200, 20).At(0, -72);
            // Buttons are 120 wide, so those at -62 and 62 span -122 to -2 and 2 to 122, with a
            // gap of 4. The toggle at 62, -125 pairs with ClearTint in the same way.
            TextButton(chooseMedia, "ChooseButton").At(-62, -100);
            TextButton(chooseMedia, "RemoveButton").At(62, -100);
            TextButton(chooseMedia, "ClearTintButton").At(-62, -125);
            Toggle(chooseMedia, "ImageEnabledToggle").At(62, -125).Child("Label", typeof(Text)).Stretched();

            // Its rows stand one below the other, and it is as high as they are.
            var transitionActions = popupsView.Child("TransitionActionsPopup", typeof(Image), typeof(TransitionActionsPopup)).Fitted().Sized(250, 0);
            // Three item templates: a plain one, an external one with a name field, and an
            // internal one with a combo box. All share ActionItem's text and delete button.
            ActionItem(transitionActions, "ActionItem", typeof(PopupActionItem));
            var external = ActionItem(transitionActions, "ExternalActionPopupItem", typeof(ExternalActionPopupItem));
            // The field starts 20 right of the item's centre; the delete button at the right end
            // is at 113.
            TextInput(external, "NameInputField").At(20, 0);
            var internalItem = ActionItem(transitionActions, "InternalActionPopupItem", typeof(InternalActionPopupItem));
            // No component type is passed, so ButtonComboBox falls back to its own ButtonComboBox
            // component, placed at x 20.
            ButtonComboBox(internalItem, "ButtonComboBox", null, 20);

            var helpPopup = popupsView.Child("HelpPopup", typeof(Image), typeof(HelpPopup)).Sized(200, 80);
            // Two buttons 30 apart at y 15 and -15 in the 80-high popup.
            TextButton(helpPopup, "TutorialsButton").At(0, 15);
            TextButton(helpPopup, "SupportButton", typeof(ButtonParts)).At(0, -15);
        }

        // The menu stretches over the UI, so that a screen point places its page; only the page takes the pointer.
        // The page's layout group lists its entries one below the other.
        private static void BuildWorkspaceContextMenu(GameObject ui)
        {
            // Stretching the menu over the UI lets a page's anchored position be set in the UI's
            // own space.
            var workspaceContextMenu = ui.Child("WorkspaceContextMenu", typeof(WorkspaceContextMenu)).Stretched();
            var page = workspaceContextMenu.Child("ContextMenuPage", typeof(Image), typeof(ContextMenuPage), typeof(VerticalLayoutGroup)).Sized(200, 0);
            // With a top left pivot, the page's anchored point is its top left corner, so it opens
            // down and right from that point.
            page.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            // One item template and one 200-by-1 separator template, both children of the page's
            // layout group.
            TextButton(page, "ContextMenuItem", typeof(ContextMenuItem));
            page.Child("Separator", typeof(Image)).Sized(200, 1);
        }

        // The properties panel, on the right of the UI below the top panel: one editor view for each kind of item,
        // shown while the selected items are of that kind, with an editor for each property. The shown views
        // stand one below the other, each as high as its editors, which stand one below the other.
        private static void BuildPropertiesView(GameObject ui)
        {
            // The panel's own Image is its background. It gets no component of its own, and
            // PropertiesView sits on the child that fills it.
            var panel = ui.Child("PropertiesPanel", typeof(Image));
            // A docked x of 1 puts the anchors and the pivot at the right edge, so the 240-wide
            // panel lies against the UI's right side.
            Docked(panel, 1, PanelWidth);
            var properties = panel.Child("PropertiesView", typeof(PropertiesView), typeof(VerticalLayoutGroup)).Stretched();

            // Each EditorView call sets the view's EditorType, which ties the view to one kind of
            // selection.
            var artboard = EditorView(properties, "ArtboardEditorView", EditorType.Artboard, typeof(ArtboardEditorView));
            // The artboard's width and height use ArtboardSizeEditorView, while the item's use
            // ProportionalFloatEditor, so the two kinds of size editor differ.
            FloatProperty(artboard, "WidthProperty", ItemProperty.Width, typeof(ArtboardSizeEditorView));
            FloatProperty(artboard, "HeightProperty", ItemProperty.Height, typeof(ArtboardSizeEditorView));
            BoolProperty(artboard, "ProportionLock", ItemProperty.IsProportionsLocked, typeof(ProportionLock));
            ColorProperty(artboard);
            BoolProperty(artboard, "StrokeProperty", ItemProperty.IsStrokeEnabled, typeof(BoolEditorView));
            FloatProperty(artboard, "StrokeWidthProperty", ItemProperty.StrokeWidth, typeof(FloatEditorView));
            // The home flag gets a custom row: a Toggle with a CanvasGroup instead of
            // BoolProperty's stretched toggle.
            var home = Property(artboard, "DefaultProperty", ItemProperty.IsHome, typeof(ArtboardHomeEditorView));
            Toggle(home, "Toggle", typeof(CanvasGroup));

            var item = EditorView(properties, "ItemEditorView", EditorType.Item, typeof(EditorView));
            FloatProperty(item, "XProperty", ItemProperty.X, typeof(FloatEditorView));
            // Y uses the inverted editor, while X uses the plain FloatEditorView.
            FloatProperty(item, "YProperty", ItemProperty.Y, typeof(InvertedFloatEditorView));
            FloatProperty(item, "WidthProperty", ItemProperty.Width, typeof(ProportionalFloatEditor));
            FloatProperty(item, "HeightProperty", ItemProperty.Height, typeof(ProportionalFloatEditor));
            BoolProperty(item, "ProportionLock", ItemProperty.IsProportionsLocked, typeof(ProportionLock));
            var rotation = FloatProperty(item, "RotationProperty", ItemProperty.Rotation, typeof(RotationEditorView));
            // The turns by a step: one between the label and the field, one after the arrows.
            TextButton(rotation, "MinusButton").Sized(16, 20).At(-20, 0);
            // The plus button at 110 sits just past the stepper, which spans 0 to 100, and the
            // minus button at -20 sits before it.
            TextButton(rotation, "PlusButton").Sized(16, 20).At(110, 0);
            FloatProperty(item, "OpacityProperty", ItemProperty.Opacity, typeof(FloatEditorView));

            var rectangle = EditorView(properties, "RectanglePropertiesView", EditorType.Rectangle, typeof(RectanglePropertiesView));
            ColorProperty(rectangle);
            // The media row shows an image container and a clickable panel over the whole row.
            // Both an Image and an SVGImage child are added, as in the media popup.
            var media = Property(rectangle, "MediaProperty", ItemProperty.MediaFile, typeof(MediaPropertyView));
            var mediaImage = media.Child("ImageContainer", typeof(ProportionalImageContainer)).Sized(40, 40);
            mediaImage.Child("Image", typeof(Image));
            mediaImage.Child("SVGImage", typeof(SVGImage));
            media.Child("Panel", typeof(Image), typeof(Button), typeof(CanvasGroup), typeof(PointerEventsDispatcher), typeof(SelectableWithIcon)).Stretched();
            FloatProperty(rectangle, "RadiusProperty", ItemProperty.Radius, typeof(FloatEditorView));
            BoolProperty(rectangle, "StrokeProperty", ItemProperty.IsStrokeEnabled, typeof(BoolEditorView));
            FloatProperty(rectangle, "StrokeWidthProperty", ItemProperty.StrokeWidth, typeof(FloatEditorView));
            // Both drag rows share the same combo box layout, built with the DragComboBox
            // component in place of ButtonComboBox.
            ButtonComboBox(Property(rectangle, "DragHorizontalProperty", ItemProperty.Horizontal, typeof(DragPropertyView)), "DragComboBox", typeof(DragComboBox));
            ButtonComboBox(Property(rectangle, "DragVerticalProperty", ItemProperty.Vertical, typeof(DragPropertyView)), "DragComboBox", typeof(DragComboBox));
            TextButton(rectangle, "BindButton");
            TextButton(rectangle, "AdjustSizeButton");
            TextButton(rectangle, "FitToContentButton");

            var text = EditorView(properties, "TextItemPropertiesView", EditorType.Text, typeof(TextItemPropertiesView));
            // The fonts' search list wakes before the font's editor, which hides it until the font button is pressed.
            var search = text.Child("SearchListView", typeof(SearchListView));
            TextInput(search, "SearchInputField");
            var fonts = search.Child("ListView", typeof(Image), typeof(ListView)).Sized(200, 200);
            // The font list's row template: one RowHeight row with a string component and its
            // text.
            Row(ScrollList(fonts).Child("Item", typeof(Image), typeof(ListViewStringComponent)), RowHeight).Child("Text", typeof(Text));
            var font = Property(text, "FontProperty", ItemProperty.Font, typeof(FontEditorView));
            TextButton(font, "FontButton", typeof(ButtonParts));
            // Serialized links the font editor to the list built above, so this must follow the
            // creation of search.
            font.Serialized<FontEditorView>("_searchList", search.GetComponent<SearchListView>());
            FloatProperty(text, "FontSizeProperty", ItemProperty.FontSize, typeof(FloatEditorView));
            var align = Property(text, "AlignProperty", ItemProperty.Align, typeof(AlignPropertyView), typeof(ToggleGroup));
            // The toggles side by side after the label.
            var x = -35;
            foreach (var name in new[] { "LeftToggle", "MiddleToggle", "RightToggle" })
            {
                // Each toggle joins the row's ToggleGroup, so turning one on turns the others off.
                Toggle(align, name).Sized(30, 20).At(x += 35, 0).GetComponent<Toggle>().group = align.GetComponent<ToggleGroup>();
            }
            var fontStyle = Property(text, "FontStyleProperty", ItemProperty.FontStyle, typeof(FontStylePropertyView));
            // Bold stays at the centre, and italic sits 35 to its right, the same step as the
            // align toggles.
            Toggle(fontStyle, "BoldToggle").Sized(30, 20);
            Toggle(fontStyle, "ItalicToggle").Sized(30, 20).At(35, 0);
            ColorProperty(text);
            TextButton(text, "AdjustSizeButton");

            var symbol = EditorView(properties, "SymbolEditorView", EditorType.Symbol, typeof(EditorView));
            var symbolName = Property(symbol, "SymbolNameProperty", ItemProperty.SymbolName, typeof(ShowStringPropertyEditor));
            // Moves the label after any other children in the symbol name row.
            symbolName.transform.Find("Label").SetAsLastSibling();
            // No component type is passed, so the selected artboard row uses the default
            // ButtonComboBox component.
            ButtonComboBox(Property(symbol, "SelectedArtboardProperty", ItemProperty.SelectedArtboardReference, typeof(SelectedArtboardPropertyView)), "ArtboardComboBox");
            BoolProperty(symbol, "InteractableProperty", ItemProperty.Interactable, typeof(SymbolInteractableEditor));

            // The artboard's editor stands after the items' ones: the first colour editor in the panel is the
            // rectangle's, as the in-engine suites find it.
            artboard.transform.SetAsLastSibling();
            // The bar is added to the panel itself, not to the layout group, so it does not take
            // part in the stacked views.
            BuildAlignAndDistribute(panel);
        }

        // Along the bottom of the properties panel: the align buttons, then the distribute ones.
        private static void BuildAlignAndDistribute(GameObject panel)
        {
            // Anchors from (0, 0) to (1, 0) stretch the bar along the panel's bottom edge. A 24
            // height raised by 12 puts its bottom on that edge.
            var bar = (RectTransform)panel.Child("RepositionObjects").transform;
            bar.anchorMin = Vector2.zero;
            bar.anchorMax = Vector2.right;
            bar.sizeDelta = new Vector2(0, RowHeight);
            bar.anchoredPosition = new Vector2(0, RowHeight / 2);
            var align = bar.Child("AlignView", typeof(AlignView)).Stretched();
            var distribute = bar.Child("DistributeView", typeof(DistributeView)).Stretched();
            // Starts at -120 - 14 = -134, so the first += 28 gives -106. With 24-wide buttons,
            // that leaves the left half-button margin of the 240-wide panel.
            var x = -PanelWidth / 2 - 14;
            // Six align buttons at -106, -78, -50, -22, 6 and 34, 28 apart. The flag chooses
            // whether the horizontal or the vertical field and value are set, with 0, 0.5 and 1
            // for the start, centre and end.
            foreach (var (name, horizontal, value) in new[] { ("AlignLeft", true, 0f), ("AlignCenter", true, 0.5f), ("AlignRight", true, 1f), ("AlignBottom", false, 0f), ("AlignMiddle", false, 0.5f), ("AlignTop", false, 1f) })
            {
                align.Child(name, typeof(Image), typeof(CanvasGroup), typeof(AlignButton)).Sized(24, 24).At(x += 28, 0)
                    .Serialized<AlignButton>(horizontal ? nameof(AlignButton.AlignHorizontal) : nameof(AlignButton.AlignVertical), true)
                    .Serialized<AlignButton>(horizontal ? nameof(AlignButton.HorizontalAlignValue) : nameof(AlignButton.VerticalAlignValue), value);
            }
            // The distribute buttons continue from the last align x, the first at 62, one per
            // DistributeDirection value in GetValues order. Each is named from its value.
            foreach (DistributeDirection direction in System.Enum.GetValues(typeof(DistributeDirection)))
            {
                distribute.Child("Distribute" + direction, typeof(Image), typeof(CanvasGroup), typeof(DistributeButton)).Sized(24, 24).At(x += 28, 0)
                    .Serialized<DistributeButton>(nameof(DistributeButton.Direction), direction);
            }
        }

        /// <summary>
        /// Adds an editor view for one kind of item. The view type must derive from EditorView, or
        /// GetComponent returns null and setting EditorType throws. Fitted comes before Stretched,
        /// so the view's height follows its rows.
        /// </summary>
        private static GameObject EditorView(GameObject properties, string name, EditorType type, System.Type view)
        {
            var editorView = properties.Child(name, view).Fitted().Stretched();
            editorView.GetComponent<EditorView>().EditorType = type;
            return editorView;
        }

        // An editor of one property, with its label.
        private static GameObject Property(GameObject view, string name, ItemProperty property, params System.Type[] components)
        {
            // One of the given components must derive from EditorPropertyBase, or the PropertyName
            // assignment throws. The name stored is the enum's name, so ItemProperty.Width becomes
            // "Width".
            var editor = Row(view.Child(name), RowHeight).With(components);
            editor.GetComponent<EditorPropertyBase>().PropertyName = property.ToString();
            // The 80-wide label centred at -70 spans -110 to -30 of the 240-wide row.
            editor.Child("Label", typeof(Text)).Sized(80, 20).At(-70, 0);
            return editor;
        }

        // A number's editor: its stepper (the field, its arrows at its right end), and the label dragged to change it.
        private static GameObject FloatProperty(GameObject view, string name, ItemProperty property, System.Type editor)
        {
            var floatEditor = Property(view, name, property, editor);
            // The stepper is 100 wide at 50, so it spans 0 to 100. The 90-wide field at -5 spans
            // -50 to 40 within it, leaving the last 10 for the 10-by-10 arrows centred at 45, up
            // at y 5 and down at y -5.
            var stepper = floatEditor.Child("NumericStepper", typeof(NumericStepper)).Sized(100, 20).At(50, 0);
            TextInput(stepper, "InputField").Sized(90, 20).At(-5, 0);
            stepper.Child("UpButton", typeof(Image), typeof(Button)).Sized(10, 10).At(45, 5);
            stepper.Child("DownButton", typeof(Image), typeof(Button)).Sized(10, 10).At(45, -5);
            // Same size and place as the label, so dragging over the label changes the value.
            floatEditor.Child("DragValueChanger", typeof(Image), typeof(DragValueChanger)).Sized(80, 20).At(-70, 0);
            return floatEditor;
        }

        // The toggle spans its row: a press anywhere on it turns it.
        private static void BoolProperty(GameObject view, string name, ItemProperty property, System.Type editor)
        {
            Toggle(Property(view, name, property, editor), "Toggle").Stretched();
        }

        private static void ColorProperty(GameObject view)
        {
            // The row is itself the button and the selectable. The 40-by-20 swatch at 50 forwards
            // its pointer events through PointerEventsDispatcher.
            var color = Property(view, "ColorProperty", ItemProperty.Color, typeof(Button), typeof(CanvasGroup), typeof(ColorPropertyView), typeof(SelectableWithIcon));
            color.Child("Image", typeof(Image), typeof(PointerEventsDispatcher)).Sized(40, 20).At(50, 0);
        }

        // A panel along the height of the UI below the top panel, its left edge at x.
        private static GameObject Docked(GameObject panel, float x, float width)
        {
            // x is used both as the horizontal anchor and as the pivot, so 0 gives a left-docked
            // panel and 1 a right-docked one.
            var rect = (RectTransform)panel.transform;
            rect.anchorMin = new Vector2(x, 0);
            rect.anchorMax = new Vector2(x, 1);
            rect.pivot = new Vector2(x, 0.5f);
            // The height is the parent's minus TopPanelHeight. Moving down by half of that keeps
            // the bottom on the parent's bottom and the top TopPanelHeight below the parent's top,
            // with the pivot's y at 0.5.
            rect.sizeDelta = new Vector2(width, -TopPanelHeight);
            rect.anchoredPosition = new Vector2(0, -TopPanelHeight / 2);
            return panel;
        }

        // Stretched over its parent below a header of the given height.
        private static GameObject Below(GameObject gameObject, float top)
        {
            // With a centred pivot, top = 24 makes the object 24 shorter than its parent and moves
            // it down 12, so its top edge lies 24 below the parent's top.
            var rect = (RectTransform)gameObject.Stretched().transform;
            rect.sizeDelta = new Vector2(0, -top);
            rect.anchoredPosition = new Vector2(0, -top / 2);
            return gameObject;
        }

        // Across the top of its parent, as a list lays out its rows from there down; its position is its centre.
        private static GameObject Row(GameObject gameObject, float height)
        {
            // A row of height 24 gets its centre 12 below the parent's top, with a centred pivot,
            // so its top edge meets the parent's.
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(1, 1);
            rect.sizeDelta = new Vector2(0, height);
            rect.anchoredPosition = new Vector2(0, -height / 2);
            return gameObject;
        }

        // A list view's scroll area; its content holds the row template that the caller adds.
        private static GameObject ScrollList(GameObject list, params System.Type[] scrollComponents)
        {
            // Any extra scroll components are added next to the ScrollRect, such as the tree's
            // manual scroller.
            var scroll = list.Child("ScrollRect", typeof(Image), typeof(ScrollRect)).Stretched().With(scrollComponents);
            var viewport = scroll.Child("Viewport", typeof(RectMask2D)).Stretched();
            // The content grows down from the top as rows are added.
            var content = Row(viewport.Child("Content"), 0);
            ((RectTransform)content.transform).pivot = new Vector2(0.5f, 1);
            var scrollRect = scroll.GetComponent<ScrollRect>();
            // Vertical scrolling only. The viewport and content must be set for the ScrollRect to
            // move the content inside the RectMask2D.
            scrollRect.horizontal = false;
            scrollRect.viewport = (RectTransform)viewport.transform;
            scrollRect.content = (RectTransform)content.transform;
            return content;
        }

        /// <summary>
        /// A tab of the given strip. The tab's width from Toggle's size sets its place: with a
        /// width of 80, index 1 is centred 120 from the left edge, right after tab 0, which is
        /// centred at 40.
        /// </summary>
        private static void Tab(ToggleGroup tabs, string name, int index, bool isOn)
        {
            var toggle = Toggle(tabs.gameObject, name).GetComponent<Toggle>();
            var rect = (RectTransform)toggle.transform;
            // Anchors at the strip's left middle, so positions count from its left edge.
            rect.anchorMin = rect.anchorMax = new Vector2(0, 0.5f);
            rect.anchoredPosition = new Vector2(rect.sizeDelta.x * (index + 0.5f), 0);
            toggle.gameObject.Child("Label", typeof(Text));
            toggle.isOn = isOn;
            toggle.group = tabs;
        }

        private static GameObject Toggle(GameObject parent, string name, params System.Type[] components)
        {
            // A toggle is 80 by 20 by default; callers resize it with Sized.
            var toggleObject = parent.Child(name, typeof(Toggle)).Sized(80, 20).With(components);
            var toggle = toggleObject.GetComponent<Toggle>();
            // The background is the toggle's target graphic, and the checkmark is the graphic the
            // toggle shows while it is on.
            toggle.targetGraphic = toggleObject.Child("Background", typeof(Image)).Stretched().GetComponent<Image>();
            toggle.graphic = toggleObject.Child("Checkmark", typeof(Image)).Stretched().GetComponent<Image>();
            return toggleObject;
        }

        // The lock or visibility toggle of a layer row.
        private static void HierarchyToggle(GameObject row, string name, float x)
        {
            // 16-by-16 toggles at the given x from the row's centre.
            Toggle(row, name, typeof(HierarchyToggle)).Sized(16, 16).At(x, 0);
        }

        // A point of its parent: its corner at the given anchor.
        private static void Corner(GameObject gameObject, Vector2 anchor)
        {
            var rect = (RectTransform)gameObject.transform;
            // Equal anchors with a zero size make the object a point at that anchor of its parent.
            rect.anchorMin = rect.anchorMax = anchor;
            rect.sizeDelta = Vector2.zero;
        }

        // Its layout group stands its active children one below the other, and it is as high as they are.
        private static GameObject Fitted(this GameObject gameObject)
        {
            // With vertical fit set to PreferredSize, the layout group's preferred height replaces
            // any height set by Sized, while the width is kept.
            gameObject.With(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter)).GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            return gameObject;
        }

        /// <summary>
        /// Sets only the anchored position, so the meaning of x and y depends on the anchors and
        /// pivot set earlier.
        /// </summary>
        private static GameObject At(this GameObject gameObject, float x, float y)
        {
            ((RectTransform)gameObject.transform).anchoredPosition = new Vector2(x, y);
            return gameObject;
        }

        private static GameObject TextButton(GameObject parent, string name, params System.Type[] components)
        {
            // A button is 120 by 20 by default; its Text child fills it.
            var button = parent.Child(name, typeof(Image), typeof(Button)).Sized(120, 20).With(components);
            button.Child("Text", typeof(Text)).Stretched();
            return button;
        }

        private static GameObject TextInput(GameObject parent, string name, params System.Type[] components)
        {
            // A field is 150 by 20 by default. Its text child fills it and is set as the field's
            // textComponent.
            var input = parent.Child(name, typeof(InputField)).Sized(150, 20).With(components);
            input.GetComponent<InputField>().textComponent = input.Child("Text", typeof(Text)).Stretched().GetComponent<Text>();
            return input;
        }

        // A row of the transition's actions popup: its text over the row, then its delete button at its right end.
        private static GameObject ActionItem(GameObject popup, string name, System.Type component)
        {
            // Each item is 250 by RowHeight, the popup's width.
            var item = popup.Child(name, component).Sized(250, RowHeight);
            item.Child("Text", typeof(Text)).Stretched();
            // The 16-wide delete button at 113 spans 105 to 121 of the 250-wide item.
            item.Child("Button", typeof(Image), typeof(Button)).Sized(16, 16).At(113, 0);
            return item;
        }

        // A button that opens the drop-down list of a Combobox.
        private static void ButtonComboBox(GameObject parent, string name, System.Type type = null, float x = 0)
        {
            // Uses the given component type or falls back to ButtonComboBox. x moves the box from
            // the parent's centre.
            var comboBox = parent.Child(name, type ?? typeof(ButtonComboBox)).Sized(150, 20).At(x, 0);
            var button = TextButton(comboBox, "Button");
            var combobox = comboBox.Child("Combobox", typeof(Combobox));
            // The button made above is set as the Combobox's ToggleButton.
            combobox.GetComponent<Combobox>().ToggleButton = button.GetComponent<Button>();
            // A 150-by-100 list under the Combobox, built with the same ScrollList as the other
            // lists.
            var list = combobox.Child("ListView", typeof(Image), typeof(ListView)).Sized(150, 100);
            // The row the list copies holds its text, as the scene's does, though it never wakes.
            var item = ScrollList(list).Child("Item", typeof(Image), typeof(ListViewStringComponent)).Sized(150, 20);
            // The template's Text field is pointed at its own text child through Serialized.
            item.Serialized<ListViewStringComponent>(nameof(ListViewStringComponent.Text), item.Child("Text", typeof(Text)).Stretched().GetComponent<Text>());
        }

        private static Sprite BlankSprite()
        {
            // Each call makes a new 16-by-16 texture, so no two sprites share one.
            var texture = new Texture2D(16, 16);
            // The sprite covers the whole texture, and its pivot is at its centre.
            return Sprite.Create(texture, new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f));
        }

        private static Sprite[] BlankSprites(int count)
        {
            // One new sprite per slot. A count of 0 gives an empty array, and a negative count
            // makes the array allocation throw.
            var sprites = new Sprite[count];
            for (var i = 0; i < count; i++)
            {
                sprites[i] = BlankSprite();
            }
            return sprites;
        }
    }
}
