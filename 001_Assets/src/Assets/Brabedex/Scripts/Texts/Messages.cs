/*
 * Central table of user-facing strings, grouped into nested static classes by screen or feature:
 * file menu, Figma import, dialogs, notifications, mirror connection, bindings and more. Most
 * members are static readonly strings. Those containing {0} or {1} are composite format strings
 * for string.Format and take as many arguments as they have placeholders. A few values are built
 * from other fields when the type initializes. Properties fills a lookup from item property names
 * to short panel labels in its static constructor.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Externals.Brabedex.Common.Scripts.Constants;

namespace Assets.Brabedex.Scripts.Texts
{
	/// <summary>
	/// Static readonly fields in each class are initialized in declaration order when that class is
	/// first used, which matters for fields that read earlier ones.
	/// </summary>
	public static class Messages
	{
		/// <summary>
		/// The two dropdown arrows differ only in size; DropdownText is built from the smaller one.
		/// </summary>
		public static readonly char DropdownChar = '▾';
		public static readonly char DropdownCharBig = '▼';
		/// <summary>
		/// Computed when the type initializes: a space followed by the arrow, ready to append after
		/// a label, e.g. "Document" + DropdownText.
		/// </summary>
		public static readonly string DropdownText = " " + DropdownChar;
		/// <summary>
		/// Joins two parts with a colon: string.Format(TransitionNameFormat, "Home", "Details")
		/// gives "Home:Details".
		/// </summary>
		public static readonly string TransitionNameFormat = "{0}:{1}";
		public static readonly string DefaultTextItemText = "Type something";
		/// <summary>
		/// The escaped quotes wrap the symbol name and \n puts the question on a second line: with
		/// "Button" it reads Symbol "Button" already exists. and then Replace? below.
		/// </summary>
		public static readonly string SymbolAlreadyExistsFormat = "Symbol \"{0}\" already exists.\nReplace?";
		public static readonly string Replace = "Replace";

		public static readonly string Document = "Document";
		public static readonly string DontChangeArtboard = "Don't change";

		public static readonly string CannotPlaceSymbolInsideItself = "Can't place symbol inside itself.";

		public static readonly string OpenFile = "Open file";
		public static readonly string SaveFile = "Save file";
		public static readonly string OpenFileButtonName = "Open";
		public static readonly string SaveFileButtonName = "Save";
		/// <summary>
		/// Read from the shared CommonMessages table when Messages initializes, so changing that
		/// value changes this one too.
		/// </summary>
		public static readonly string Cancel = CommonMessages.Cancel;
		public static readonly string OK = "OK";

		public static class TopPanel
		{
			public static readonly string Transitions = "Transitions";
			public static readonly string Support = "Support";
		}

		/// <summary>
		/// One placeholder: string.Format(InstanceOfX, "Card") gives "Instance of Symbol Card".
		/// </summary>
		public static readonly string InstanceOfX = "Instance of Symbol {0}";

		public static class FileManager
		{
			/// <summary>
			/// Includes the document extension, so it can serve directly as a file name.
			/// </summary>
			public static readonly string Untitled = "Untitled.brabedex";
			/// <summary>
			/// Both take the document name: for "Untitled.brabedex" they give "Untitled.brabedex -
			/// Edited" and "Untitled.brabedex*".
			/// </summary>
			public static readonly string WindowTitleXEdited = "{0} - Edited";
			public static readonly string DocumentXEdited = "{0}*";
			public static readonly string FileXIsCurrentlyOpen = "File {0} is currently open";
			public static readonly string LoadingX = "Loading {0}";

			/// <summary>
			/// Classes named Errors also exist at the top level and under Figma, Dialogs and
			/// Mirror, so callers must qualify which one they mean, e.g.
			/// Messages.FileManager.Errors.
			/// </summary>
			public static class Errors
			{
				public static readonly string FileXCannotBeOpened = "Can't open file {0}";
				/// <summary>
				/// Has a single placeholder, so several file names must be joined into one string
				/// before formatting.
				/// </summary>
				public static readonly string FilesXCantBeOpened = "File(s) {0} can't be opened.";
			}
		}

		public static class Warnings
		{
			public static readonly string CannotGroupObjectsFromDifferentArtboards =
				"Cannot group objects from different artboards";
		}

		public static class Errors
		{
			public static readonly string ErrorWhileSavingFile = "Error while saving the file.";
		}

		public static class FileMenu
		{
			public static readonly string New = "New";
			public static readonly string NewFromTemplate = "New from Template";
			public static readonly string Open = "Open";
			public static readonly string OpenRecent = "Open Recent";
			public static readonly string Examples = "Examples";
			public static readonly string Save = "Save";
			public static readonly string SaveAs = "Save as...";
			public static readonly string ImportAssets = "Import Assets...";
			public static readonly string SyncWithSketch = "Sync with Sketch...";
			public static readonly string ImportFromFigma = "Import from Figma...";
			public static readonly string SyncWithAdobeXD = "Sync with AdobeXD...";
			public static readonly string ShareOnline = "Share Online...";
			public static readonly string Feedback = "Feedback & Support";
			public static readonly string Tutorials = "Tutorials";
			public static readonly string Exit = "Exit";
			public static readonly string UpdatesHistory = "Updates History...";
			public static readonly string Settings = "Settings...";
		}

		public static class WebPlayer
		{
			/// <summary>
			/// The + joins two literals into one compile-time string, with a line break between the
			/// sentences.
			/// </summary>
			public static readonly string ShareYourPrototype =
				"Press 'Share' to publish your prototype online.\n" +
				"Only one online prototype allowed while in Beta.";
			public static readonly string UploadingPrototype = "Please wait while\nuploading the prototype...";
			public static readonly string RasterizingTexts = "Rasterizing texts...";
		}

		/// <summary>
		/// Progress and error texts for Figma import; \n breaks each message into dialog lines.
		/// </summary>
		public static class Figma
		{
			public static readonly string SigningInToFigma = "Signing in to Figma.\nPlease wait...";
			public static readonly string PleaseContinueAuthenticationInBrowser =
				"Please continue authentication\nin the browser.";
			public static readonly string YouAreNotAuthenticatedInFigma =
				"You are not authenticated in Figma.\n" +
				"Press Sign In to start.";
			public static readonly string LoadingFigmaDocumentStructure = "Loading document from Figma...";
			/// <summary>
			/// Takes two progress counts: string.Format(RenderingFigmaImagesXOfY, 3, 10) starts
			/// with "Rendering images in Figma 3/10." and continues on a second line.
			/// </summary>
			public static readonly string RenderingFigmaImagesXOfY = "Rendering images in Figma {0}/{1}.\n" +
				"It totally depends on Figma and may take a while...";
			public static readonly string RenderingVectorMasksXOfY = "Rendering vector masks in Figma {0}/{1}.\n" +
				"It may take a while...";

			public static class Errors
			{
				public static readonly string ErrorWhileAuthenticatingInFigmaPleaseTryAgain =
					"Error while authenticating in Figma.\nPlease try again.";
				/// <summary>
				/// Meant for an empty URL; FigmaFileUrlIsWrong covers a URL that is present but not
				/// accepted.
				/// </summary>
				public static readonly string PleaseEnterFigmaFileUrl =
					"Figma URL is empty.\n" +
					"Please copy&paste the URL of the document.";
				public static readonly string FigmaFileUrlIsWrong =
					"Figma URL is wrong.\n" +
					"Please copy&paste the correct URL of the document.";
				public static readonly string TooMuchRequests =
					"Too much requests to Figma API.\n" +
					"Please try again in a few minutes.";
				/// <summary>
				/// Takes the error code as its one argument; UnknownErrorWhileImportingFromFigma
				/// below is the form with no placeholder.
				/// </summary>
				public static readonly string UnknownErrorXWhileImportingFromFigma =
					"Unknown error code:{0}.\n" +
					"Please try again later.";
				public static readonly string UnknownErrorWhileImportingFromFigma =
					"Unknown error.\n" +
					"Please try again later.";
				public static readonly string NoFramesInFigmaDocument =
					"No frames in Figma document.\n" +
					"Please add frames and import again.";
			}
		}

		public static class ContextMenu
		{
			public static readonly string PasteHere = "Paste Here";
			public static readonly string Insert = "Insert Here";
			public static readonly string Rectangle = "Rectangle";
			public static readonly string Text = "Text";
			public static readonly string Rename = "Rename";
			public static readonly string Duplicate = "Duplicate";
			public static readonly string Delete = "Delete";
			public static readonly string Update = "Update";
			public static readonly string EditSymbol = "Edit symbol";
			public static readonly string BreakSymbol = "Break symbol";
			public static readonly string ConvertToNewSymbol = "Convert to new symbol";
			public static readonly string DuplicateAsNewSymbol = "Duplicate as new symbol";
			public static readonly string Group = "Group";
			public static readonly string Ungroup = "Ungroup";
			public static readonly string PickItem = "Pick Item";
			public static readonly string Copy = "Copy";
			public static readonly string Cut = "Cut";
			public static readonly string Paste = "Paste";
		}

		public static class ConflictingSymbols
		{
			public static readonly string SomeOfPastingSymbols = "One or more symbols already\nexist in the document:";
			public static readonly string ReplaceSymbols = "Replace existing symbols";
			public static readonly string KeepSymbols = "Keep existing symbols";
			public static readonly string RenameSymbols = "Rename symbols being pasted";
		}

		/// <summary>
		/// Each of these takes the symbol name as its only argument.
		/// </summary>
		public static class ReplaceSymbol
		{
			public static readonly string SymbolXAlreadyExists = "Symbol {0} already exists";
			public static readonly string ReplaceInstancesOfX = "Replace instances of {0}";
			public static readonly string DeleteInstancesOfX = "Delete instances of {0}";
		}

		/// <summary>
		/// MediaFileXWasNotImported takes one file name; SomeMediaFilesWereNotImported is the
		/// general form with no placeholder.
		/// </summary>
		public static class CopyPaste
		{
			public static readonly string SomeMediaFilesWereNotImported =
				"Some of the media files were not imported because they are absent on the hard drive.";
			public static readonly string MediaFileXWasNotImported =
				"Media file \"{0}\" was not imported. No such file on the hard drive.";
		}

		public static class SyncImport
		{
			public static readonly string ProcessingXDocument = "Processing {0} document...";
			/// <summary>
			/// Two placeholders: string.Format(ProcessingXItemY, Sketch, "Header") gives
			/// "Processing Sketch item:" with "Header" on the next line.
			/// </summary>
			public static readonly string ProcessingXItemY = "Processing {0} item:\n{1}";

			/// <summary>
			/// Unlike the fields around them, these two are not readonly, so other code can
			/// reassign them at run time.
			/// </summary>
			public static string Sketch = "Sketch";
			public static string AdobeXD = "Adobe XD";
		}

		public static class FileDialog
		{
			/// <summary>
			/// FileDialog.Save has the same text as FileMenu.Save, but the two are separate fields,
			/// so editing one leaves the other unchanged.
			/// </summary>
			public static readonly string DoYouWantToSave = "Do you want to save current changes?";
			public static readonly string DontSave = "Don't save";
			public static readonly string Save = "Save";
		}

		public static class Dialogs
		{
			public static readonly string Close = "Close";
			public static readonly string ProcessingFileXPleaseWait = "Processing file {0}\nPlease wait.";
			/// <summary>
			/// The doubled backslash is a single literal backslash: with "a.sketch" and "Page 1"
			/// the first line reads "Processing file a.sketch\Page 1", followed by " Please wait."
			/// on the next.
			/// </summary>
			public static readonly string ProcessingFileXLayerYPleaseWait = "Processing file {0}\\{1}\n Please wait.";

			public static readonly string ImportingFromSketch = "Importing from Sketch...";
			public static readonly string SketchIsNotFound =
				"Sketch is not found in the Applications folder.\nPlease make sure Sketch is installed.";
			public static readonly string NoSketchArtboardsSelected = "No selected artboards in Sketch.\nPlease select an artboard.";
			public static readonly string SketchPluginDidntReturnAnyData =
				"Error while running Sketch plugin.\n" +
				"Please make sure that the latest Sketch \n" +
				"is installed and try again.";
			public static readonly string NoSketchArtboards = "No artboards in Sketch document.\nPlease create an artboard to import.";
			public static readonly string UnknownErrorWhileSyncingWithSketch =
				"Unknown error while syncing with Sketch.\n" +
				"Please make sure you have the latest Sketch installed.\n" +
				"We've reported the error and will try to fix it \n" +
				"in future updates.";

			public static readonly string UnknownErrorWhileOpeningTemplate = "Unknown error while opening template.";

			public static readonly string OpenTemplateFolder = "Open template folder";
			/// <summary>
			/// One placeholder for what is being created, followed by a fixed second line.
			/// </summary>
			public static readonly string CreatingXFile = "Creating {0} file...\n" +
			                                              "This may take a while.";
			public static readonly string RenderingTemplate = "Rendering the template...";
			public static readonly string VideoHasBeenSaved = "Video has been saved.";

			public class Errors
			{
				public static readonly string ErrorWhileSavingVideoFile = "Error while saving video file.\n" +
				                                                          "Please try again.";
			}
		}

		public static class ImportErrors
		{
			public static readonly string MaskWithNoFillFound = "Mask with an empty Fill found.\n" +
				"Please add a Fill to the mask\n" +
				"and uncheck the Fill.";
		}

		public static class Updates
		{
			public static readonly string NewVersionIsAvailable = "A new version of Brabedex is available.\n" +
			                                                      "Do you want to update now?";
			public static readonly string Update = "Update";
			public static readonly string RemindLater = "Remind later";
			/// <summary>
			/// One placeholder for the version, followed by a line that ends in a colon.
			/// </summary>
			public static readonly string UpdateX = "Update {0}\nNew in this version:";
		}

		public static class Notifications
		{
			/// <summary>
			/// These are const, not static readonly, so they can be used where a constant
			/// expression is required, such as switch cases or attribute arguments. Their values
			/// are compiled into the calling code, so callers in other assemblies must be rebuilt
			/// to pick up a change.
			/// </summary>
			public const string CantChangeLayersOrderInBindingMode = "Can't change layers order while in binding mode";
			public const string CantCreateArtboardWhileInindigMode = "Can't create artboard while in binding mode";
			public const string CantCreateSymbolWhileInBindigMode = "Can't create symbol while in binding mode";
			public const string ToEnableScrollXHasBeenAddedToAGroup =
				"To enable scroll {0} has been added to a group";
			public const string ToEnableScrollItemsHaveBeenAddedToAGroup =
				"To enable scroll items have been added to a group";
			public const string ObjectXIsNotInteractableMakeItInteractableToAllowTransitions =
				"Object {0} is not interactable. Toggle \"interactable\" on, in order to allow transitions";
			public const string SymbolSetAsNonInteractableInternalTransitionsWillNotExecute =
				"Symbol instance set as not interactable. Internal transitions will not execute";
			/// <summary>
			/// From here the group returns to static readonly fields, which callers read at run
			/// time.
			/// </summary>
			public static readonly string ConflictingObjectRenamedToX =
				"Conflicting object has been renamed to {0}";
			public static readonly string ConflictingActionRenamedToX =
				"Conflicting action has been renamed to {0}";
			public static readonly string TextHasBeenRenamedTo = "Text item has been renamed to \"{0}\"";
			public static readonly string ResouceFileXWasReplaced =
				"Resource file \"{0}\" has been replaced with a new version";
			public static readonly string MultipleResoucesWasReplaced = "Multiple resource files were replaced";
			public static readonly string ConnectionErrorDisconnectedFromX = "Connection error. Disconnected from {0}";
			/// <summary>
			/// Same text as Mirror.DisconnectedFromX, but the two are separate fields.
			/// </summary>
			public static readonly string DisconnectedFromX = "Disconnected from {0}";
			public static readonly string ErrorWhileConnectingToX = "Error while connecting to {0}. Please try again";
		}

		public static class Mirror
		{
			public static readonly string WaitingForConnection = "Waiting for connection from Brabedex app...";

			/// <summary>
			/// Three literals joined into one string, with a line break between them.
			/// </summary>
			public static readonly string MakeSureBothYourDevices =
				"Make sure both your devices are connected to the same Wi-Fi network.\n"+
				"If Brabedex can't detect your device please try disabling the firewall or connect to the device in Wi-Fi hotspot mode.\n"+
				"If doesn't work try to reboot your device and PC.";
			/// <summary>
			/// Appends WaitingForConnection when Mirror initializes. This works because that field
			/// is declared earlier in the class. Declared later, it would still be null here, and
			/// C# concatenation would treat null as empty, dropping the second line.
			/// </summary>
			public static readonly string DisconnectedFromXWaitingForConnection =
				"Disconnected from {0}.\n" + WaitingForConnection;
			public static readonly string ConnectedToX = "Connected to {0}";
			public static readonly string NetworkNotFound = "Network not found.\nSearching for network...";

			public static readonly string NoMirrorsDetected = "No mirrors detected\nin the local network";

			public static readonly string Tap3FingersToExit = "Tap with 3 fingers to exit";
			public static readonly string DisconnectedFromX = "Disconnected from {0}";
			public static readonly string Disconnected = "Disconnected from Brabedex app";
			public static readonly string NetworkErrorOccured = "A network error has occurred. Disconnecting";
			/// <summary>
			/// Takes the loaded and total sizes: string.Format(LoadingXFromYMB, 12, 40) gives
			/// "Loading 12/40 MB."; LoadingXMB is the form with a single value.
			/// </summary>
			public static readonly string LoadingXFromYMB = "Loading {0}/{1} MB.";
			public static readonly string LoadingXMB = "Loading {0} MB.";
			public static readonly string LoadingDocument = "Loading document...";

			public static class Dialogs
			{
				public static readonly string OK = "OK";
				public static readonly string FailedToLoadFileX = "Failed to load file:\n{0}";
			}

			/// <summary>
			/// Labels for how long ago something was opened; ThisWeek and ThisMonth hold the texts
			/// "Last Week" and "Last Month".
			/// </summary>
			public static class OpenTime
			{
				public static readonly string Never = "Never";
				public static readonly string JustNow = "Just Now";
				public static readonly string Today = "Today";
				public static readonly string ThisWeek = "Last Week";
				public static readonly string ThisMonth = "Last Month";
				public static readonly string LastYear = "Last Year";
				public static readonly string LongAgo = "Long Ago";
			}

			public static class Errors
			{
				public static readonly string IncorrectPrototypeId = "Incorrect prototype ID";
				public static readonly string ErrorWhileLoadingPrototypeX = "Error loading prototype.\n{0}";
				public static readonly string NoPrototypeWithThisID = "No prototype with this ID";
				public static readonly string ErrorOpeningThePrototype = "Error opening prototype";
			}
		}

		public static class Animations
		{
			public static readonly string SelectTransitionArrow = "Select a transition arrow to edit its properties";
			public static readonly string AllPropertiesAreIdentical = "All properties are identical";
			public static readonly string NoCorrespondingObject = "No corresponding object";
			public static readonly string CorrespondingObjectHasDifferentType = "Corresponding object of a different type";
			public static readonly string TransitionDuration = "Transition duration";
		}

		public static class Bindings
		{
			/// <summary>
			/// Two placeholders filled in order: with "Value" and "Slider" it reads "Select an
			/// object you want to animate based on Value of Slider".
			/// </summary>
			public static readonly string SelectAnObject = "Select an object you want to animate based on {0} of {1}";
			public static readonly string ResetValue = "Reset value";
			public static readonly string ThisActionIsDisabledInBindingsMode =
				"This action is disabled in bindings mode. Please exit bindings first";
			public static readonly string CannotDeleteXPleaseExitBindingsFirst =
				"Can't delete {0}. Please exit bindings first";
			public static readonly string SketchSyncIsDisabledInBindingsMode =
				"Sketch sync is disabled in bindings mode.\nPlease exit bindings first";
		}
		/// <summary>
		/// Maps item property names to the shorter labels shown in the properties panel. Only the
		/// properties added in the static constructor have an entry, so lookups for any other
		/// property must handle a missing key.
		/// </summary>
		public static class Properties
		{
			/// <summary>
			/// Keyed by property.ToString(), so callers look up with the same string, e.g.
			/// Names[ItemProperty.ShadowX.ToString()] gives "X". The field is readonly only as a
			/// reference, so entries can still be added at run time.
			/// </summary>
			public static readonly Dictionary<string, string> Names = new Dictionary<string, string>();

			/// <summary>
			/// Runs once, before Properties is first used. The Names field initializer runs before
			/// this body, so AddPanelName always has a dictionary to add to.
			/// </summary>
			static Properties()
			{
				AddPanelName(ItemProperty.MaskChildren, "Mask");
				AddPanelName(ItemProperty.ShadowX, "X");
				AddPanelName(ItemProperty.ShadowY, "Y");
				AddPanelName(ItemProperty.ShadowBlur, "Blur");
				AddPanelName(ItemProperty.ShadowColor, "Shadow");
				AddPanelName(ItemProperty.MediaFile, "Image");
				AddPanelName(ItemProperty.SelectedArtboard, "Artboard");
				AddPanelName(ItemProperty.StrokeColor, "Stroke");
				AddPanelName(ItemProperty.StrokeWidth, "Width");
				AddPanelName(ItemProperty.FontSize, "Size");
				AddPanelName(ItemProperty.LineSpacing, "Spacing");
				// Labels may repeat, as "Artboard" does for SelectedArtboard and
				// SelectedArtboardReference; only the keys must be unique.
				AddPanelName(ItemProperty.SelectedArtboardReference, "Artboard");
				AddPanelName(ItemProperty.IsHome, "Default");
				AddPanelName(ItemProperty.AlignByGeometry, "Precise Align");
			}

			private static void AddPanelName(ItemProperty property, string name)
			{
				// Dictionary.Add throws ArgumentException on a repeated key. Listing one property
				// twice would make the static constructor fail, and every later use of Properties
				// would then throw TypeInitializationException.
				Names.Add(property.ToString(), name);
			}
		}
	}
}
