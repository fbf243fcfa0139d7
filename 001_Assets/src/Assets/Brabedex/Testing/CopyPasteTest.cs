namespace Assets.Brabedex.Testing
{
#if IN_TESTING
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading.Tasks;
	using Assets.Brabedex.Scripts.CopyPaste.Commands;
	using Assets.Brabedex.Scripts.Media;
	using Assets.Brabedex.Scripts.UI;
	using Assets.Brabedex.Scripts.WorkspaceItems;
	using Telriren.UnityUtils.Extensions;
	using Assets.Brabedex.Scripts.Constants;
	using Assets.Brabedex.Scripts.Texts;
	using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
	using Assets.Brabedex.Scripts.CopyPaste;
	using Assets.Brabedex.Scripts.UI.Selection;
	using Assets.Brabedex.Scripts.UI.ActionsParts;
	using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
	using Assets.Externals.Telriren.UnityUtils.Testing;
	using Assets.Brabedex.Testing.Util;
	using Telriren.UnityUtils;
	using Telriren.UnityUtils.UI;
	using Telriren.UnityUtils.UnityExtensions;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;
	using UnityTestTools.Mokus;

	/// <summary>
	/// Tests Copying/pasting/duplicating
	/// </summary>
	public class CopyPasteTest : TransitionTestBase
	{
		[TestMethod]
		public async Task DuplicateItemPosition()
		{
			var count = 5;
			var rectangles = new List<Rectangle>();
			Rectangle rectangle;
			for (var i = 0; i < count; i++)
			{
				rectangle = await CreateRectangleWithAltClick();
				await rectangle.SimulateDrag(0, i * 50);
				rectangles.Add(rectangle);
			}

			foreach (var value in rectangles)
			{
				rectangle = value;
				await ClearSelection();
				await SelectItem(rectangle);
				await PressDuplicate();
				var duplicate = ((DuplicateCommand) Workspace.LastCommand).Duplicates.First().PastedItem;
				AssertEquals(duplicate.RectTransform.GetSiblingIndex(), rectangle.RectTransform.GetSiblingIndex() + 1,
					"Should be on top of " + rectangle.ItemName);
			}
		}

		[TestMethod]
		public async Task DuplicateArtboardPosition()
		{
			var source = SelectedArtboard;
			await CreateArtboard();
			await SelectArtboard(source);
			await PressDuplicate();
			var createdArtboard = Workspace.Current.GetArtboard(0);
			AssertEquals(createdArtboard, source, "Artboard should be first");
		}

		[TestMethod]
		[OldArtboardSize]
		public async Task AltDragToOtherArtboard()
		{
			var rectangle = await CreateRectangleWithAltClick();
			var targetArtboard = await CreateArtboard();
			using (new TestsKeyPress(ControlsConstants.DragDuplicateKeys.First()))
				await rectangle.SimulateDrag(targetArtboard);
			var item = targetArtboard.GetByName(rectangle.ItemName);
			AssertNotNull(item, "Should exist rectangle with the same name");
		}

		[TestMethod]
		[OldArtboardSize]
		public async Task CopyWithTransitionToTargetArtboard()
		{
			// Create and copy item and artboard with transition to another
			var item = await CreateRectangleSymbol("a");
			var artboard = await CreateArtboard();
			await CreateDefaultTransition(item, artboard);
			await SelectItem(item);
			await PressCopy();
			// Paste to target artboard
			await SelectArtboard(artboard);
			await PressPaste();
			var copy = artboard.GetByName("a");
			AssertEquals(copy.Actions.Count, 0, $"Must have no transitions");
		}

		[TestMethod]
		public async Task DuplicateToNewSymbol()
		{
			var item = await CreateRectangleSymbol("a");
			await ClickContextMenu(item, Messages.ContextMenu.DuplicateAsNewSymbol);
			await ProcessSymbolNameDialog("b");
			var newItem = (SymbolItem) SelectedArtboard.GetByName("b");
			AssertNotNull(newItem, "new item should be created");
			AssertEquals(newItem.SymbolData.Name, "b", "new item must be of new symbol");
		}

		[TestMethod]
		public async Task PasteSymbolItem()
		{
			await TestPasteString(TestConstants.SymbolItem);
		}

		[TestMethod]
		public async Task PasteSymbolWithGraphic()
		{
			var path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Test/testImage.jpg");
			path = MediaManager.FixPath(path);
			await TestPasteString(TestConstants.SymbolWithImage.Replace("{0}", path));
		}

		private async Task TestPasteString(string systemCopyBuffer)
		{
			GUIUtility.systemCopyBuffer = systemCopyBuffer;
			await PressPaste();
			AssertTrue(SelectedArtboard.ChildrenCount > 0, "Should have children");
			var content = SelectedArtboard.GetChild(0);
			AssertNotNull(content, "Should have child");
			AssertTrue(content is SymbolItem, "Should be symbol");
		}

		[TestMethod]
		public async Task TestPasteHere()
		{
			var rectangle = await CreateRectangleDefault();
			await PressCopy();
			await rectangle.SimulateDrag(100f, 0f);
			await ClickContextMenu(rectangle, Messages.ContextMenu.PasteHere);
			var command = (PasteCommand) Workspace.LastCommand;
			var item = command.GetPastedItems().First();
			AssertFuzzyEquals(rectangle.LocalPosition +
			                  rectangle.SignedSize / 2 * WorkspaceConstants.AxisDirection, item.LocalPosition, 5,
				"Should be pasted in place");
		}

		[TestMethod]
		public async Task CopyToDeepPosition()
		{
			// Create two nested rectangles
			var source = await CreateNestedRectangles();
			var deepest = source.Item2;
			AssertEquals(source.Item1, deepest.Parent, "Should be child of each other");

			// Copy
			await SelectItem(source.Item1);
			await PressCopy();
			// Select deepest and paste
			// Should paste into same location, since pasting into selected
			await SelectDeepItem(deepest);
			await PressPaste();
			var copyParent = Workspace.Selection.SelectedItems
				.MinBy(s => s.Item.NestingDepth).Element.Item;
			AssertNotEquals(copyParent, source.Item1, "Should be new item");
			AssertNotEquals(copyParent, source.Item2, "Should be new item");
			AssertEquals(copyParent.Parent, source.Item2.Parent, "Should add to same layer");
			AssertTrue(copyParent.Index>source.Item2.Index, "Should be on top");
			var diff = TestItemsComparer.GetFirstDifference(copyParent, source.Item1, true);
			AssertTrue(diff == null, "Should be identical " + (diff?.PropertyName ?? ""));

			// Undo
			await FullUndoRedo();
			AssertNotEquals(copyParent, source.Item1, "Should be new item");
			AssertNotEquals(copyParent, source.Item2, "Should be new item");
			AssertEquals(copyParent.Parent, source.Item2.Parent, "Should add to same layer");
			AssertTrue(copyParent.Index > source.Item2.Index, "Should be on top");
			diff = TestItemsComparer.GetFirstDifference(copyParent, source.Item1, true);
			AssertTrue(diff == null, "Should be identical " + (diff?.PropertyName ?? ""));
		}


		[TestMethod]
		public async Task DuplicateArtboardsCheckOrder()
		{
			await CheckArtboardsOrder(PressDuplicate);
		}

		[TestMethod]
		public async Task CopyPasteArtboardsCheckOrder()
		{
			await CheckArtboardsOrder(PressCopyPaste);
		}

		private async Task CheckArtboardsOrder(Func<Task> copyMethod)
		{
			var artboard1 = SelectedArtboard;
			var artboard2 = await CreateArtboard();
			await MultiselectItems(artboard1, artboard2);
			await copyMethod();
			var artboard3 = GetArtboard("Artboard2");
			var artboard4 = GetArtboard("Artboard3");
			AssertArtboardOnTop(artboard3, artboard2);
			AssertArtboardOnTop(artboard3, artboard1);
			AssertArtboardOnTop(artboard4, artboard2);
			AssertArtboardOnTop(artboard4, artboard1);
			AssertArtboardOnTop(artboard4, artboard3);
		}


		[TestMethod]
		public async Task CopyPasteItemsCheckOrder()
		{
			await CheckItemsOrder(PressCopyPaste);
		}

		[TestMethod]
		public async Task DuplicateItemsCheckOrder()
		{
			await CheckItemsOrder(Duplicate);
		}

		private async Task CheckItemsOrder(Func<Task> copyMethod)
		{
			var rectangles = await CreateRectanglesCircle(5, 100);
			var toSelect = new[] {rectangles[0], rectangles[2], rectangles[4]};
			await ClearSelection();
			await SelectItemsByShift(toSelect.ToArray());
			await copyMethod();
			CheckCopies(rectangles, toSelect);
			await UndoRedo(5);
			CheckCopies(rectangles, toSelect);
		}

		private void CheckCopies(List<Rectangle> rectangles, Rectangle[] toSelect)
		{
			var newRectangles = Workspace.Selection.SelectedItems.Select(s => s.Item).OrderBy(i => i.Index).ToList();
			for (var i = 0; i < newRectangles.Count; i++)
			{
				var copy = newRectangles[i];
				AssertFalse(rectangles.Contains(copy), "Should be new item");
				var source = toSelect[i];
				ItemUtil.FirstPropertyDifference(copy, source);
				AssertTrue(ItemUtil.IsPropertiesIdentical(copy, source), "Should be identical");
				AssertTrue(copy.Index > source.Index, "Should be higher");
			}
		}

		private void AssertArtboardOnTop(Artboard topArtboard, Artboard bottomArtboard)
		{
			AssertTrue(topArtboard.Index > bottomArtboard.Index, topArtboard.ItemName + " should be on top of " + bottomArtboard.ItemName);
		}

		[TestMethod]
		[OldArtboardSize]
		public async Task CopyPasteWithTransitionAndTarget()
		{
			var artboard1 = SelectedArtboard;
			var artboard2 = await CreateArtboard();
			await CreateTransition(artboard1, artboard2, ActionType.DragBegin);
			await MultiselectItems(artboard1, artboard2);
			await PressCopy();
			await PressPaste();
			var pasted = GetArtboard("Artboard2");
			AssertEquals(pasted.Actions.Count, 1, "Should have transition");
			var action = (ToArtboardItemAction) pasted.Actions.First();
			var expectedTarget = GetArtboard("Artboard3");
			AssertEquals(action.Target, expectedTarget, "Should end on arboard3");
		}

		[TestMethod]
		public async Task DuplicateWithTransition()
		{
			var data = await CreateRectangleTransition(ActionType.Click, 100f, 0f);
			await data.Rectangle.SimulateAreaClick(1);
			await PressDuplicate();
			var duplicate = (Rectangle) FirstSelected;
			AssertNotEquals(duplicate, data.Rectangle, "Should be new object");

			AssertEquals(duplicate.Actions.Count, 1, "Should have one transition");
			await FullUndoRedo();
			AssertNotEquals(duplicate, data.Rectangle, "Should be new object");
			AssertEquals(duplicate.Actions.Count, 1, "Should have one transition");
		}

		[TestMethod]
		public async Task CopyPasteWithTransition()
		{
			var data = await CreateRectangleTransition(ActionType.Click, 100f, 0f);
			await data.Rectangle.SimulateAreaClick(1);
			await PressCopy();
			await PressPaste();
			var rect = (Rectangle) FirstSelected;
			AssertNotEquals(rect, data.Rectangle, "Should be new object");
			AssertEquals(rect.Actions.Count, 1, "Should have one transition");
			await FullUndoRedo();
			AssertNotEquals(rect, data.Rectangle, "Should be new object");
			AssertEquals(rect.Actions.Count, 1, "Should have one transition");
		}

		[TestMethod]
		public async Task CopyPasteWithTransitionDeletedArtboard()
		{
			var data = await CreateRectangleTransition(ActionType.Click, 100f, 0f);
			await data.Rectangle.SimulateAreaClick(1);
			await PressCopy();
			await SelectArtboard(data.Artboard1);
			await PressDelete();
			AssertFalse(data.Artboard1.IsAlive, "Artboard should be deleted");
			await PressPaste();
			var rect = (Rectangle) FirstSelected;
			AssertNotEquals(rect, data.Rectangle, "Should be new object");
			AssertEquals(rect.Actions.Count, 0, "Should not have any transitions");
		}

		[TestMethod]
		public async Task CopyPasteCheckPosition()
		{
			var rect = await CreateRectangleDefault();
			await PressCopy();
			await PressPaste();
			var pasted = FirstSelected;
			AssertNotEquals(rect, pasted, "Copy should be created");
			AssertFuzzyEquals(rect.LocalPosition, pasted.LocalPosition, "Position should be the same");
			await FullUndoRedo();
			pasted = FirstSelected;
			AssertNotEquals(rect, pasted, "Copy should be restored");
			AssertFuzzyEquals(rect.LocalPosition, pasted.LocalPosition, "Restored position should be the same");
		}

		[TestMethod]
		public async Task ShiftAltDrag()
		{
			var rect = await CreateRectangleDefault();
			using (new TestsKeyPress(ControlsConstants.DragDuplicateKeys.First(),
				ControlsConstants.ProportionalResizeKeys.First()))
			{
				await rect.SimulateDrag(100f, 0f);
			}

			var item = SelectedArtboard.GetByName("Rectangle1");
			AssertNotNull(item, "Rectangle should be created");
		}

		[TestMethod]
		public async Task DuplicateCheckPosition()
		{
			var rect = await CreateRectangleDefault();
			await PressDuplicate();
			var pasted = FirstSelected;
			AssertNotEquals(rect, pasted, "Copy should be created");
			AssertFuzzyEquals(rect.LocalPosition, pasted.LocalPosition, "Position should be the same");
			await FullUndoRedo();
			pasted = FirstSelected;
			AssertNotEquals(rect, pasted, "Copy should be restored");
			AssertFuzzyEquals(rect.LocalPosition, pasted.LocalPosition, "Restored position should be the same");
		}
	}

	public class CursorTest : TestBehaviour
	{
		protected override void Initialize()
		{
		}
	}

	public class DebugTest : TestBehaviour
	{
		[TestMethod]
		public async Task TestDebugSettings()
		{
			AssertTrue(DebugConstants.IsPreviewEnabled, "IsPreviewEnabled should be true");
			AssertFalse(DebugConstants.IsDebugFileContents, "IsDebugFileContents should be off");
			AssertEquals(DebugConstants.DebugDPIMult, null, "DebugDPIMult should be null");
			AssertNull(DebugConstants.CommandLineArguments, "CommandLineArguments should be null");
			AssertNull(DebugConstants.MirrorStartupFile, "MirrorStartupFile should be null");
			AssertFalse(DebugConstants.IsReporterEnabled, "Reporter should be disabled");
			AssertFalse(DebugConstants.TestUpdateDialog, "AutoUpdate test should be disabled");
			AssertFalse(DebugConstants.DisplayNetworkHUD, "HUD should be disabled");
			AssertFalse(DebugConstants.IsTestingSketchImport, "Sketch import test should be disabled");
			AssertFalse(DebugConstants.DebugTextRasterization, "Text rasterization debug should be disabled");
			AssertNull(DebugConstants.FigmaUrl, "Figma test should be disabled");
			AssertFalse(DebugConstants.IsAdobeXDImportEnabled, "XD Import should be disabled");
			AssertNull(DebugConstants.VideoUrl, "Video test should be disabled");
		}

		[TestMethod]
		public async Task CalibrateMouse()
		{
			MouseSimulation.MoveCursor(Vector2.zero);
			await WaitSecond();
			MouseSimulation.MoveCursor(ScreenUtil.Size);
		}

		public async Task TestPacking()
		{
			float? minDiff = null;
			var minTest = Vector2.zero;
			for (var x = 0; x <= 255; x++)
			for (var y = 0; y <= 255; y++)
			{
				var test = new Vector2(x, y) / 255;
				var diff = (test.Pack().Unpack() - test).Abs().MaxXY();
				if (minDiff == null || minDiff < diff)
				{
					minDiff = diff;
					minTest = test;
				}
			}

			print($"diff: {minDiff} {minTest} {minTest.Pack().Unpack()}");
			var color = new Color(0, 0, 0);
			var t2 = color.Clamp().Pack();
			print($"color: {color} packed:{t2.Unpack()}");
		}

		protected override void Initialize()
		{
		}
	}
#endif
}
