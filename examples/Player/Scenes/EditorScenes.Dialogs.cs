/*
 * Builds the editor's dialog objects in code. RegisterDialogsAssets writes template folders for
 * the video export, and BuildModalDialogs creates the ModalDialogs object and every modal dialog
 * under it, calling separate builders for the import, publish and video dialogs. Each dialog is a
 * named GameObject with its dialog component and named children, made from the shared control
 * builders at the end, so controls of one kind get the same children, size and wiring. Most
 * dialogs and their parts go through Dialog for their width and stacking; the video export dialog
 * instead places its children at fixed offsets.
 */
using System.IO;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.TextControls;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Brabedex.Scripts.AdobeXDImport;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.Database.Updates;
using Brabedex.Scripts.FigmaImport;
using Brabedex.Scripts.MirrorWeb.Publish;
using Brabedex.Scripts.Settings;
using Brabedex.Scripts.SketchImport.UI;
using Brabedex.Scripts.Video;
using Externals.Brabedex.Common.Scripts;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Brabedex.Player.Scenes
{
    public static partial class EditorScenes
    {
        /// <summary>
        /// The width shared by dialogs and their full-width controls (toggles, inputs, loading bars
        /// and the size rows). The toggle's box and label positions are derived from it, so
        /// changing it moves them too.
        /// </summary>
        private const float DialogWidth = 300;

        // The device templates of the video export, in StreamingAssets. Their art is not to be had: each
        // template folder gets a blank placeholder image and the data of a screen inset in it.
        private static void RegisterDialogsAssets()
        {
            foreach (var template in ExportTemplates.Templates)
            {
                // Skips a template with no Path, and any template whose folder already exists, so
                // a second run writes nothing and files already in a folder are left as they are.
                if (template.Path == null || Directory.Exists(template.Folder))
                {
                    continue;
                }
                Directory.CreateDirectory(template.Folder);
                // The background file name is BackgroundFileFormat with an empty string filled in.
                // The image is a new 480 by 960 texture encoded as PNG, which matches the 1x2
                // aspect ratio given in data.json.
                File.WriteAllBytes(Path.Combine(template.Folder, string.Format(TemplateImages.BackgroundFileFormat, string.Empty)), new Texture2D(480, 960).EncodeToPNG());
                // The inset runs from (30,60) to (450,900), which is 420 by 840 and keeps the 1x2
                // ratio inside the 480 by 960 image. That leaves 30 on each side and 60 above and
                // below, with a corner radius of 24.
                File.WriteAllText(Path.Combine(template.Folder, "data.json"),
                    "{\"LeftTop\":\"30,60\",\"RightTop\":\"450,60\",\"LeftBottom\":\"30,900\",\"RightBottom\":\"450,900\",\"AspectRatio\":\"1x2\",\"CornerRadius\":24}");
            }
        }

        // The modal dialogs: ModalDialogs shows one of its children at a time. A dialog's message Text comes
        // before its buttons, whose labels are named Text too: TextDialog takes the first Text of that name.
        // A dialog, and each part of one that holds several controls, stands its children one below the
        // other (Dialog).
        private static void BuildModalDialogs(GameObject dialogsLayer)
        {
            // ModalDialogs is stretched over the layer, and every dialog below is created as a
            // child of it.
            var modalDialogs = dialogsLayer.Child("ModalDialogs", typeof(ModalDialogs)).Stretched();

            // Each dialog root carries an Image and its own dialog component, and goes through
            // Dialog for its width and the stacking of its children.
            var createSymbol = Dialog(modalDialogs.Child("CreateSymbolDialog", typeof(Image), typeof(CreateSymbolDialog)));
            createSymbol.Child("Title", typeof(Text)).GetComponent<Text>().text = "Create Symbol";
            DialogInput(createSymbol, "InputField");
            // Create gets a fixed label here, while the cancel button's label is left to
            // ButtonParts.
            DialogButton(createSymbol, "CreateButton", "Create");
            DialogPartsButton(createSymbol, "CancelButton");

            var yesNo = Dialog(modalDialogs.Child("YesNoDialog", typeof(Image), typeof(YesNoDialog)));
            yesNo.Child("Text", typeof(Text));
            DialogPartsButton(yesNo, "YesButton");
            DialogPartsButton(yesNo, "CancelButton");

            var error = Dialog(modalDialogs.Child("ErrorDialog", typeof(Image), typeof(ErrorDialog)));
            error.Child("Text", typeof(Text));
            DialogPartsButton(error, "CancelButton");

            var replaceSymbol = Dialog(modalDialogs.Child("ReplaceSymbolDialog", typeof(Image), typeof(ToggleGroup), typeof(ReplaceSymbolDialog)));
            replaceSymbol.Child("Text", typeof(Text));
            // Each choice's Toggle is joined to the dialog's own ToggleGroup through its _group
            // field, which makes the choices exclusive; the next dialog does the same with three
            // choices.
            foreach (var choice in new[] { "ReplaceToggle", "DeleteToggle" })
            {
                DialogToggle(replaceSymbol, choice, typeof(ToggleParts)).Serialized<Toggle>("_group", replaceSymbol.GetComponent<ToggleGroup>());
            }
            DialogPartsButton(replaceSymbol, "YesButton");
            DialogPartsButton(replaceSymbol, "CancelButton");

            var conflictingSymbols = Dialog(modalDialogs.Child("ConflictingSymbolsDialog", typeof(Image), typeof(ToggleGroup), typeof(ConflictingSymbolsDialog)));
            conflictingSymbols.Child("Text", typeof(Text));
            foreach (var choice in new[] { "ReplaceToggle", "KeepToggle", "RenameToggle" })
            {
                DialogToggle(conflictingSymbols, choice, typeof(ToggleParts)).Serialized<Toggle>("_group", conflictingSymbols.GetComponent<ToggleGroup>());
            }
            DialogPartsButton(conflictingSymbols, "YesButton");
            DialogPartsButton(conflictingSymbols, "CancelButton");

            var saveChanges = Dialog(modalDialogs.Child("SaveChangesDialog", typeof(Image), typeof(SaveChangesDialog)));
            saveChanges.Child("Text", typeof(Text));
            DialogPartsButton(saveChanges, "YesButton");
            DialogPartsButton(saveChanges, "DontSaveButton");
            DialogPartsButton(saveChanges, "CancelButton");

            var loading = Dialog(modalDialogs.Child("LoadingDialog", typeof(Image), typeof(LoadingDialog)));
            loading.Child("Text", typeof(Text));
            DialogPartsButton(loading, "CancelButton");

            // Both import dialogs share one builder and differ only in their dialog and progress
            // view components; both use ImportFromSketchView for their options.
            BuildImportDialog(modalDialogs, "ImportFromSketchDialog", typeof(ImportFromSketchDialog), typeof(SketchProgressView));
            BuildImportDialog(modalDialogs, "ImportFromXDDialog", typeof(ImportFromXDDialog), typeof(XDProgressView));
            BuildImportFromFigmaDialog(modalDialogs);

            var updateInstalled = Dialog(modalDialogs.Child("UpdateInstalledDialog", typeof(Image), typeof(UpdateInstalledDialog)));
            updateInstalled.Child("TitleText", typeof(Text));
            updateInstalled.Child("UpdateDetailsText", typeof(Text));
            DialogButton(updateInstalled, "PreviousButton", "Previous");
            DialogButton(updateInstalled, "NextButton", "Next");
            DialogPartsButton(updateInstalled, "CancelButton");

            BuildPublishOnlineDialog(modalDialogs);
            BuildExportVideoDialog(modalDialogs);

            var settings = Dialog(modalDialogs.Child("SettingsDialog", typeof(Image), typeof(SettingsDialog)));
            settings.Child("Title", typeof(Text)).GetComponent<Text>().text = "Settings";
            DialogInput(settings, "InterfaceScale");
            DialogInput(settings, "MaxVideoResolution");
            DialogPartsButton(settings, "CancelButton");
        }

        // The Sketch and the Adobe XD import dialogs: a view stack of the options and the progress.
        private static void BuildImportDialog(GameObject modalDialogs, string name, System.Type dialog, System.Type progressView)
        {
            var importDialog = Dialog(modalDialogs.Child(name, typeof(Image), dialog));
            // The view stack and both of its views pass through Dialog too, so each gets
            // DialogWidth and stacks its own controls.
            var viewStack = Dialog(importDialog.Child("ViewStack", typeof(ViewStack)));
            var importView = Dialog(viewStack.Child("ImportView", typeof(ImportFromSketchView)));
            DialogComboBox(importView, "ScaleFactorCombobox");
            DialogToggle(importView, "OnlySelectedArtboardsToggle", typeof(ToggleParts));
            DialogToggle(importView, "RasterizeTextsToggle", typeof(ToggleParts));
            DialogToggle(importView, "ResizeArtboardsToggle", typeof(ToggleParts));
            // The progress view starts inactive, so only the options view is active when the
            // dialog is built.
            var progress = Dialog(viewStack.Child("ProgressView", progressView)).Inactive();
            DialogLoadingBar(progress, "LoadingBar");
            progress.Child("Text", typeof(Text));
            // The Sync and Cancel buttons sit in their own ButtonsBackground part after the view
            // stack, outside both views.
            var buttons = Dialog(importDialog.Child("ButtonsBackground", typeof(Image)));
            DialogButton(buttons, "SyncButton", "Sync");
            DialogPartsButton(buttons, "CancelButton");
        }

        private static void BuildImportFromFigmaDialog(GameObject modalDialogs)
        {
            var figma = Dialog(modalDialogs.Child("ImportFromFigmaDialog", typeof(Image), typeof(ImportFromFigmaDialog)));
            // This dialog holds two parts, the sign-in part and the import view, and each has its
            // own cancel button. Neither part is made inactive here.
            var authenticator = Dialog(figma.Child("FigmaBrowserAuthenticator", typeof(FigmaBrowserAuthenticator)));
            authenticator.Child("MessageLabel", typeof(Text), typeof(ErrorText));
            DialogButton(authenticator, "AuthenticateButton", "Sign in to Figma");
            DialogButton(authenticator, "CancelButton", "Cancel");
            var importView = Dialog(figma.Child("FigmaImportView", typeof(FigmaImportView)));
            DialogInput(importView, "FileUrlInputField");
            DialogButton(importView, "PasteButton", "Paste");
            DialogComboBox(importView, "ScaleFactorCombobox");
            DialogToggle(importView, "ResizeArtboardsToggle");
            importView.Child("MessageText", typeof(Text));
            importView.Child("ErrorText", typeof(Text));
            DialogLoadingBar(importView, "LoadingBar");
            DialogButton(importView, "SignOutButton", "Sign out");
            DialogButton(importView, "ImportButton", "Import");
            DialogButton(importView, "CancelButton", "Cancel");
            // The dialog's own cancel button (the cancel key's) stands apart from those of its two views.
            DialogPartsButton(figma, "CancelButton").Inactive();
        }

        private static void BuildPublishOnlineDialog(GameObject modalDialogs)
        {
            var publish = Dialog(modalDialogs.Child("PublishOnlineDialog", typeof(Image), typeof(PublishOnlineDialog)));
            // UploadView and PrototypeUploaded are bare containers with no component of their own.
            // The second starts inactive, so the upload view is the one active at first.
            var upload = Dialog(publish.Child("UploadView"));
            upload.Child("ShareMessage", typeof(Text));
            upload.Child("ErrorMessage", typeof(Text)).GetComponent<Text>().text = "The prototype could not be uploaded. Please try again.";
            DialogToggle(upload, "RasterizeTextsToggle").GetComponentInChildren<Text>().text = "Rasterize texts";
            DialogLoadingBar(upload, "LoadingBar");
            DialogButton(upload, "ShareButton", "Share");
            var uploaded = Dialog(publish.Child("PrototypeUploaded")).Inactive();
            DialogInput(uploaded, "ShareUrlInputField");
            DialogButton(uploaded, "CopyButton", "Copy");
            // Cancel belongs to the dialog itself, outside both views, so it stays whichever view
            // is active.
            DialogPartsButton(publish, "CancelButton");
        }

        // The video export: the recording shown in a device template (TemplateView) on the left; on the right the
        // template toggles, the format and size settings, the messages and the buttons; and the camera that
        // renders the template into the saved video.
        private static void BuildExportVideoDialog(GameObject modalDialogs)
        {
            // Unlike the other dialogs this one is not passed to Dialog. It gets a fixed size of
            // 900 by 600, and its children are placed by hand with At instead of being stacked.
            var export = modalDialogs.Child("ExportVideoDialog", typeof(Image), typeof(ExportVideoDialog), typeof(ExportVideoTemplateSelector), typeof(TemplateRenderer)).Sized(900, 600);

            // The template is fitted into the view's rect.
            var templateView = export.Child("TemplateView").Sized(480, 480).At(-190, 40);
            // The shadow is added before the container, so in UI sibling order it is drawn behind
            // it.
            templateView.Child("TemplateShadow", typeof(Image));
            // The canvas, the video player and the template scripts share one object, and its
            // layers follow as children.
            var container = templateView.Child("TemplateContainer", typeof(Canvas), typeof(VideoPlayer), typeof(TemplateImages), typeof(FitCoordsProcessor), typeof(TopWidthFitting), typeof(TemplateContainer));
            // In child order the layers draw back to front: the background, the screen, the
            // prototype with its Homography, the foreground, and the MadeWithBrabedex image on
            // top.
            container.Child("Background", typeof(RawImage)).Stretched();
            container.Child("Screen", typeof(Image), typeof(TemplateMeshModifier), typeof(BackgroundScreen)).Stretched();
            container.Child("Prototype", typeof(RawImage), typeof(Homography), typeof(TemplateMeshModifier), typeof(HomographyObject)).Stretched();
            container.Child("Foreground", typeof(RawImage)).Stretched();
            container.Child("MadeWithBrabedex", typeof(Image));

            // Dialog's second and third arguments are top and x. The toggles therefore hang down
            // from y 280 and the settings from y 40, both centred at x 250, in the right-hand
            // column with the messages and buttons.
            var toggles = Dialog(export.Child("TemplateToggles", typeof(ToggleGroup)), 280, 250);
            var group = toggles.GetComponent<ToggleGroup>();
            // The TemplateToggle toggle and the custom toggle share the column's ToggleGroup
            // through _group, so at most one of them is on at a time.
            DialogToggle(toggles, "Toggle", typeof(TemplateToggle)).Serialized<Toggle>("_group", group);
            DialogToggle(toggles, "CustomTemplateToggle", typeof(ToggleParts)).Serialized<Toggle>("_group", group)
                .GetComponentInChildren<Text>().text = "Custom";
            DialogButton(toggles, "LoadCustomTemplateButton", "Load template...");

            var settings = Dialog(export.Child("Settings", typeof(ActiveToggleGroup), typeof(ExportVideoSettings)), 40, 250);
            // Each format toggle has a VideoFormatBehaviour whose Format is set to its format's
            // name, gif or mp4.
            DialogToggle(settings, "GifToggle", typeof(ToggleParts), typeof(VideoFormatBehaviour))
                .Serialized<VideoFormatBehaviour>(nameof(VideoFormatBehaviour.Format), "gif")
                .GetComponentInChildren<Text>().text = "GIF";
            var mp4 = DialogToggle(settings, "MP4Toggle", typeof(ToggleParts), typeof(VideoFormatBehaviour))
                .Serialized<VideoFormatBehaviour>(nameof(VideoFormatBehaviour.Format), "mp4");
            mp4.GetComponentInChildren<Text>().text = "MP4";
            // MP4 starts on, so it is the chosen format until the user picks another.
            mp4.GetComponent<Toggle>().isOn = true;
            // Each size row pairs a label with a NumericStepper. The 80-wide label centred at -60
            // spans -100 to -20, and the stepper is placed at 50.
            foreach (var side in new[] { "Width", "Height" })
            {
                var size = settings.Child(side).Sized(DialogWidth, 30);
                size.Child("Label", typeof(Text)).Sized(80, 30).At(-60, 0).GetComponent<Text>().text = side;
                PanelStepper(size, "NumericStepper", typeof(NumericStepper)).At(50, 0);
            }

            // Under the columns, the message, the error and the loading bar sit at y values 25
            // apart (-110, -135, -160). Save and Cancel are side by side on -220 at x 160 and 340,
            // and being 160 wide they leave a 20 gap between them.
            export.Child("Message", typeof(Text), typeof(Button)).Sized(DialogWidth, 20).At(250, -110);
            export.Child("ErrorMessage", typeof(Text)).Sized(DialogWidth, 20).At(250, -135);
            DialogLoadingBar(export, "LoadingBar").At(250, -160);
            DialogButton(export, "SaveButton", "Save").At(160, -220);
            DialogPartsButton(export, "CancelButton").At(340, -220);
            export.Child("CaptureCamera", typeof(Camera), typeof(TemplateCamera), typeof(NatCorderCapture));
        }

        // A dialog, or a part of one, DialogWidth wide, whose children stand one below the other from its top; it
        // is as high as they are. At the centre of its parent, or with its top at the given place.
        private static GameObject Dialog(GameObject gameObject, float? top = null, float x = 0)
        {
            // The height starts at 0; the part ends up as high as its children, so this 0 is not
            // its final height.
            gameObject.Fitted().Sized(DialogWidth, 0);
            if (top != null)
            {
                ((RectTransform)gameObject.transform).pivot = new Vector2(0.5f, 1);
                // The pivot moves to the top centre first, so At places the top edge rather than
                // the centre: with top 280, the part hangs down from y 280.
                gameObject.At(x, top.Value);
            }
            return gameObject;
        }

        // A button with its label.
        private static GameObject DialogButton(GameObject parent, string name, string label = null)
        {
            // Every button is 160 by 30 with its label Text stretched over it. DialogPartsButton
            // passes no label, leaving the text to ButtonParts.
            var button = parent.Child(name, typeof(Image), typeof(Button)).Sized(160, 30);
            button.Child("Text", typeof(Text)).Stretched().GetComponent<Text>().text = label;
            return button;
        }

        // A button whose label the dialog sets, through ButtonParts: its yes, don't save and cancel buttons.
        private static GameObject DialogPartsButton(GameObject parent, string name)
        {
            return DialogButton(parent, name).With(typeof(ButtonParts));
        }

        private static GameObject DialogToggle(GameObject parent, string name, params System.Type[] parts)
        {
            // The box at its left, the label beside it.
            var toggle = parent.Child(name, typeof(Toggle)).With(parts).Sized(DialogWidth, 24);
            // The 20-wide box is centred at -DialogWidth/2 + 10, so its left edge meets the
            // toggle's. With 300 it is centred at -140 and spans -150 to -130.
            toggle.Child("Background", typeof(Image)).Sized(20, 20).At(-DialogWidth / 2 + 10, 0).Child("Checkmark", typeof(Image)).Stretched();
            // The label is DialogWidth - 30 wide, centred at 15. With 300 it is 270 wide and spans
            // -120 to 150, leaving a 10 gap after the box.
            toggle.Child("Label", typeof(Text)).Sized(DialogWidth - 30, 24).At(15, 0);
            // Both graphics are found by path once the children exist; graphic is the checkmark
            // shown while the toggle is on.
            toggle.GetComponent<Toggle>().targetGraphic = toggle.transform.Find("Background").GetComponent<Image>();
            toggle.GetComponent<Toggle>().graphic = toggle.transform.Find("Background/Checkmark").GetComponent<Image>();
            return toggle;
        }

        private static GameObject DialogInput(GameObject parent, string name)
        {
            var input = parent.Child(name, typeof(Image), typeof(InputField)).Sized(DialogWidth, 30);
            input.GetComponent<InputField>().textComponent = input.Child("Text", typeof(Text)).Stretched().GetComponent<Text>();
            return input;
        }

        // A loading bar: Thumb shows the progress, InfiniteThumb that work goes on (as it starts).
        private static GameObject DialogLoadingBar(GameObject parent, string name)
        {
            var bar = parent.Child(name, typeof(Image), typeof(LoadingBar)).Sized(DialogWidth, 10);
            bar.Child("Thumb", typeof(Image)).Inactive();
            bar.Child("InfiniteThumb", typeof(Image));
            return bar;
        }

        // A button showing the selected item, and the drop-down list of the items that it toggles.
        private static GameObject DialogComboBox(GameObject parent, string name)
        {
            var comboBox = parent.Child(name, typeof(ButtonComboBox)).Sized(160, 30);
            var button = comboBox.Child("Button", typeof(Image), typeof(Button)).Stretched();
            button.Child("Text", typeof(Text)).Stretched();
            // The drop-down is a Combobox holding a ListView, whose one Item child has an Image, a
            // ListViewStringComponent and a Text.
            var list = comboBox.Child("Combobox", typeof(Combobox)).Child("ListView", typeof(ListView));
            list.Child("Item", typeof(Image), typeof(ListViewStringComponent)).Child("Text", typeof(Text));
            // ToggleButton is wired once the button exists, finding the Combobox again by path
            // from the combo box.
            comboBox.transform.Find("Combobox").GetComponent<Combobox>().ToggleButton = button.GetComponent<Button>();
            return comboBox;
        }
    }
}
