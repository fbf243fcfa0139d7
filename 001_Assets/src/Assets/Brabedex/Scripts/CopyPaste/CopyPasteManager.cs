/*
 * Registers the copy, paste, cut and duplicate hotkeys and moves workspace items through the
 * system clipboard as text. Copy serializes the root selection to JSON and prefixes it with this
 * instance's session id and a "|" separator. It also keeps the unserialized ClipboardData in
 * memory. Paste takes one of three paths: a clipboard holding only an image becomes a media
 * resource; text carrying this instance's session id reuses the in-memory data; any other text is
 * parsed as ClipboardData and falls back to plain text. Items from another session have their
 * media imported and rebound before a PasteCommand runs, and duplicates can be dragged onto
 * another artboard.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.CopyPaste.Commands;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.CopyPaste.TransferObjects;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Externals.Mokus.UnityUtils.Extensions;
using Brabedex.Scripts.Serialization.Media;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Mokus2D.Util.Resources;
using UnityEngine;
using Logger = UnityEngine.Logger;
using Object = UnityEngine.Object;
using TaskExtensions = Externals.Mokus.UnityUtils.Extensions.TaskExtensions;
#endregion

namespace Assets.Brabedex.Scripts.CopyPaste
{
	public class CopyPasteManager : DisposableBase
	{
		/// <summary>
		/// PasteObjectsOrText splits at the first occurrence of this separator, so everything
		/// before it is read as the session id.
		/// </summary>
		private static readonly string SessionIdSeparator = "|";
		private static readonly string ClipboadImageExtension = "png";
		
		/// <summary>
		/// Unique per manager instance, so paste can tell that clipboard text was written by this
		/// same instance and skip parsing it.
		/// </summary>
		private readonly string _sessionId = Names.NameUtil.GetUniqueName();

		private readonly Workspace _workspace;
		/// <summary>
		/// Held as object and cast to System.Drawing.Image for comparison; together with
		/// _lastPastedMedia it lets a repeated paste of the same bitmap reuse the saved resource
		/// instead of writing another file.
		/// </summary>
		private object _lastPastedImage;
		private MediaResource _lastPastedMedia;
		/// <summary>
		/// The last copied data kept in memory; it is used in place of the clipboard JSON when the
		/// clipboard's session id matches _sessionId.
		/// </summary>
		private ClipboardData _clipboardData;

		public CopyPasteManager(Workspace workspace)
		{
			_workspace = workspace;

			SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(Copy, Constants.ControlsConstants.Copy);
			// Paste returns a Task, so it is wrapped in a lambda and the task is discarded here.
			SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(() => Paste(), Constants.ControlsConstants.Paste);
			SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(OnDuplicatePress, Constants.ControlsConstants.Duplicate);
			SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(Cut, Constants.ControlsConstants.Cut);
		}

		/// <summary>
		/// True when the clipboard holds non-empty text or an image, that is, when there is
		/// something to paste.
		/// </summary>
		public bool IsCopyAvailable => GUIUtility.systemCopyBuffer.IsNotEmpty() || ClipboardContainsImage();

		/// <summary>
		/// Artboards cannot go where ordinary items go, so two positions are computed: one after
		/// the top selected item, and one right after the artboard that contains it.
		/// </summary>
		public InsertData GetInsertData()
		{
			var addBefore = GetAddBeforeDefault();
			var addArtboardBefore = GetAddBeforeForArtboard(addBefore);
			return new InsertData(addBefore, addArtboardBefore);
		}

		/// <summary>
		/// Inserts at the root before the next sibling of the containing artboard, which is
		/// directly after that artboard; if it is the last artboard, InsertBefore is null and the
		/// new artboard is appended.
		/// </summary>
		private InsertPosition GetAddBeforeForArtboard(InsertPosition item)
		{
			var artboard = item.Parent.ParentArtboard;
			return new InsertPosition(item.Parent.Root, artboard.NextSibling);
		}

		/// <summary>
		/// With nothing selected, this falls back to the last child of the selected artboard; if
		/// that artboard is empty too, item is null and GetAddBefore appends into the artboard.
		/// </summary>
		private InsertPosition GetAddBeforeDefault()
		{
			var item = GroupingUtil.GetTopSelectedItem(_workspace)
				?? _workspace.SelectedArtboard.Node.Children.LastOrDefault()?.Item;
			return GetAddBefore(item);
		}

		/// <summary>
		/// There are three cases: an artboard gets the new item appended as its last child; null
		/// appends into the selected artboard; any other item is followed directly by the new one
		/// in the same parent.
		/// </summary>
		private InsertPosition GetAddBefore(ItemBase addAfter)
		{
			if (addAfter is Artboard)
				return new InsertPosition(addAfter);

			if (addAfter == null)
				return new InsertPosition(_workspace.SelectedArtboard);

			var addBefore = CopyPasteUtil.GetAddBefore(addAfter);
			return new InsertPosition(addAfter.Parent, addBefore);
		}

		private void OnDuplicatePress()
		{
			if (_workspace.Selection.IsHotkeysBlocked)
				return;
			Duplicate();
		}

		/// <summary>
		/// Unlike the hotkey path, this does not check IsHotkeysBlocked. Selecting the copies
		/// afterwards lets DuplicateAndDrag and later commands act on the new items.
		/// </summary>
		public DuplicateCommand Duplicate()
		{
			var command = new DuplicateCommand(_workspace);
			_workspace.ExecuteCommand(command);
			var visualChildren = command.Duplicates.Select(d => d.PastedItem.Selectable).ToList();
			_workspace.Selection.SelectItems(visualChildren);
			return command;
		}

		public void Copy()
		{
			if (_workspace.Selection.IsHotkeysBlocked)
				return;
			DoCopy();
		}

		/// <summary>
		/// The copy must happen before the delete, because deleting first would leave an empty
		/// selection to copy.
		/// </summary>
		public void Cut()
		{
			if (_workspace.Selection.IsHotkeysBlocked)
				return;
			DoCopy();
			_workspace.DeleteManager.DeleteSelection();
		}

		private void DoCopy()
		{
			// Nothing is copied while text is being edited.
			if (_workspace.EditingText == null)
			{
				var rootItems = GroupingUtil.GetRootItems(_workspace);
				CopyItems(rootItems);
			}
		}

		public void CopyItems(List<ItemBase> rootItems)
		{
			var itemsCopy = new ItemsCopy(_workspace.MediaManager, rootItems);
			var data = new ClipboardData(_sessionId)
			{
				Data = itemsCopy
			};
			_clipboardData = data;
			// Clipboard text has the form "<sessionId>|<json>". For example, with session id "abc"
			// it reads "abc|{...}".
			GUIUtility.systemCopyBuffer = _sessionId + SessionIdSeparator + BrabedexJsonUtil.SerializeToText(data);
		}

		public async Task<IPasteCommand> Paste()
		{
			return await TaskExtensions.LogExceptions(DoPaste());
		}

		private async Task<IPasteCommand> DoPaste()
		{
			if (_workspace.Selection.IsHotkeysBlocked)
				return null;

			IPasteCommand result = null;
			if (_workspace.EditingText == null)
			{
				// The image path is taken only when there is no text, so a clipboard holding both
				// text and an image pastes the text.
				if (GUIUtility.systemCopyBuffer.IsEmpty() && ClipboardContainsImage())
					result = PasteImage();
				else
					result = await TaskExtensions.LogExceptions(PasteObjectsOrText());
			}

			return result;
		}

		private PasteImageCommand PasteImage()
		{
			RefreshPastedMedia();
			Debug.Log("paste clipboard image: " + _lastPastedMedia.OriginalPath);
			var command = new PasteImageCommand(_workspace, _lastPastedMedia);
			_workspace.ExecuteCommand(command);
			return command;
		}

		private async Task<IPasteCommand> PasteObjectsOrText()
		{
			var text = GUIUtility.systemCopyBuffer;
			if (text.IsEmpty())
				return null;

			var indexOfSeparator = text.IndexOf(SessionIdSeparator, StringComparison.Ordinal);
			// The check indexOfSeparator > 0 demands a non-empty prefix. For "abc|{...}" the index
			// is 3 and the id is "abc". For plain "hello" the index is -1, the id is null, and
			// Substring(0) passes the whole text to the parser.
			var clipboardSessionId = indexOfSeparator > 0 ? text.Substring(0, indexOfSeparator) : null;
			if (clipboardSessionId == _sessionId)
				return await TaskExtensions.LogExceptions(PasteObjects(_clipboardData));

			ClipboardData data = null;
			// Parse errors are swallowed on purpose, so ordinary text that is not ClipboardData
			// ends up in PasteText.
			try
			{
				data = BrabedexJsonUtil.DeserializeText<ClipboardData>(text.Substring(indexOfSeparator + 1));
			}
			catch (Exception)
			{
			}

			return data != null ? await TaskExtensions.LogExceptions(PasteObjects(data)) : PasteText();
		}

		private IPasteCommand PasteText()
		{
			var command = new PasteTextCommand(_workspace, GUIUtility.systemCopyBuffer);
			_workspace.ExecuteCommand(command);
			return command;
		}

		/// <summary>
		/// Returns null when the data is not ItemsCopy, when a symbol would be pasted into itself,
		/// or when the conflict dialog is cancelled.
		/// </summary>
		private async Task<PasteCommand> PasteObjects(ClipboardData data)
		{
			PasteCommand result = null;
			var itemsData = data.Data as ItemsCopy;
			if (itemsData != null)
			{
				// Data from another session may reference media this workspace lacks, so Paste
				// imports it first.
				var differentAppWindow = data.SessionId != _sessionId;
				if (itemsData.IsAnySymbolParentOf(_workspace, _workspace.Current.Data))
				{
					_workspace.Dialogs.ShowCantPlaceSymbolInItself();
				}
				else
				{
					var action = ConflictingSymbolsAction.NoConflicts;
					var conflicts = itemsData.GetConflictingSymbols(_workspace, differentAppWindow);
					if (!conflicts.IsEmpty())
						action = await _workspace.Dialogs.ConflictingSymbols.Show();
					if (action != ConflictingSymbolsAction.Cancel)
						result = Paste(itemsData, conflicts, action, differentAppWindow);
				}
			}

			return result;
		}

		private PasteCommand Paste(ItemsCopy data, List<ConflictingSymbol> conflicts, ConflictingSymbolsAction action, bool differentAppWindow)
		{
			if (differentAppWindow)
				ImportMedia(data);
			// The first selected item becomes the paste target, or null when nothing is selected.
			var addToParent = _workspace.Selection.IsEmpty ? null : _workspace.Selection.SelectedItems.First().Item;
			var pasteProcessor = new SymbolsPasteProcessor(_workspace, action, conflicts, data);
			var command = new PasteCommand(_workspace, data.Items, addToParent, pasteProcessor);
			_workspace.ExecuteCommand(command);
			return command;
		}

		/// <summary>
		/// Each resource is reused by original path or imported, and its old file name is mapped to
		/// the local resource, which may be null. MediaFile properties in the items and in the
		/// symbol artboards are then rewritten through that map, and files that failed to import
		/// are reported.
		/// </summary>
		private void ImportMedia(ItemsCopy data)
		{
			if (data.Media == null)
				return;
			var resourceMapping = new Dictionary<string, MediaResource>();
			var absentMedia = new List<string>();
			foreach (var mediaResourceData in data.Media.Resources)
			{
				var existing = _workspace.MediaManager.GetResourceByFile(mediaResourceData.OriginalPath);
				if (existing == null)
					existing = _workspace.MediaManager.ImportResource(data.Media, mediaResourceData);
				// Dictionary.Add throws on a duplicate key, so ResourceFileName must be unique
				// within data.Media.Resources.
				resourceMapping.Add(mediaResourceData.ResourceFileName, existing);
				if (existing == null)
					absentMedia.Add(System.IO.Path.GetFileName(mediaResourceData.OriginalPath));
			}

			foreach (ItemBaseData itemData in data.Items)
				RebindResources(itemData, resourceMapping);
			foreach (var symbol in data.Symbols.Values)
				RebindResources(symbol.Artboards, resourceMapping);

			if (!absentMedia.IsEmpty())
				ShowAbsentMediaWarning(absentMedia);
		}

		private void ShowAbsentMediaWarning(List<string> absentMedia)
		{
			// With two or more missing files a generic message is shown; with exactly one, the
			// message names that file.
			var message = absentMedia.Count > 1
				? Texts.Messages.CopyPaste.SomeMediaFilesWereNotImported
				: Texts.Messages.CopyPaste.MediaFileXWasNotImported.FormatThis(absentMedia.First());
			_workspace.NotificationView.Show(message);
		}

		private void RebindResources(ItemBaseData item, Dictionary<string, MediaResource> resourceMapping)
		{
			// Every ItemBaseData produced by enumerating item is checked. The indexer below throws
			// for a file name missing from the mapping, and a mapping to null clears the property.
			foreach (ItemBaseData itemData in item)
			{
				var propertyName = ItemProperty.MediaFile.ToString();
				var file = (string) itemData.PropertyValues.TryGetValue(propertyName);
				if (file != null)
					itemData.PropertyValues[propertyName] = resourceMapping[file]?.ResourceFileName;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Artboards are removed from the selection and the pressed item is added, then the
		/// selection is duplicated. The copy of the pressed item starts the drag, and the drag task
		/// is not awaited here.
		/// </summary>
		public void DuplicateAndDrag(Item item, Vector2 pressPosition)
		{
			var toDuplicate = _workspace.Selection.SelectedItems.Where(s => !(s.Item is Artboard)).ToList();
			if (!toDuplicate.Contains(item.Selectable))
				toDuplicate.Add(item.Selectable);
			_workspace.Selection.SelectItems(toDuplicate);
			var duplicateCommand = Duplicate();
			var duplicate = duplicateCommand.Duplicates.First(d => d.Source == item).PastedItem.Selectable;
			DragDuplicatedItems((ItemEditContainer) duplicate, duplicateCommand, pressPosition);
		}

		/// <summary>
		/// Once the drag ends, the copies are moved with a DuplicateToOtherArtboardCommand only if
		/// the target artboard differs from the selected one. That command is stored as the
		/// duplicate's DragCommand, and the target manager is disabled in every case.
		/// </summary>
		private async Task DragDuplicatedItems(ItemEditContainer itemContainer, DuplicateCommand duplicateCommand, Vector2 pressPosition)
		{
			await itemContainer.StartDrag(pressPosition);

			_workspace.TargetManager.Enable(_workspace.SelectedArtboard, _workspace.SelectedArtboard);
			if (_workspace.TargetArtboard != null && _workspace.TargetArtboard != _workspace.SelectedArtboard)
			{
				var duplicateToOtherArtboardCommand =
					new DuplicateToOtherArtboardCommand(_workspace, itemContainer.FocusView.DragAndDropper.MovedItems, _workspace.TargetArtboard,
						duplicateCommand.Duplicates);
				duplicateToOtherArtboardCommand.Execute();
				duplicateCommand.DragCommand = duplicateToOtherArtboardCommand;
				_workspace.AnimationsPanel.TryRefresh();
			}

			_workspace.TargetManager.Disable();
		}

		private bool ClipboardContainsImage()
		{
			// The using block disposes the fetched image; the log prints true when the clipboard
			// has no image.
			using (var image = System.Windows.Forms.Clipboard.GetImage())
			{
				Debug.Log($"Clipboard.GetImage() {image == null}");
				return image != null;
			}
		}

		private void RefreshPastedMedia()
		{
			var clipboarfImage = System.Windows.Forms.Clipboard.GetImage();
			// The current clipboard image is compared pixel by pixel with the last one. Only a
			// different image is saved as a new PNG resource, and then both caches are updated.
			if (!CopyPasteUtil.IsEqual(clipboarfImage, (System.Drawing.Image) _lastPastedImage))
			{
				var savePath = _workspace.MediaManager.CreateResourcePath(ClipboadImageExtension, null);
				clipboarfImage.Save(savePath, ImageFormat.Png);
				var resource = _workspace.MediaManager.GetInternalResource(savePath);
				_lastPastedImage = clipboarfImage;
				_lastPastedMedia = resource;
			}
		}
	}
}
