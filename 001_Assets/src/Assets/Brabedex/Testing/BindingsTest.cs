/*
 * UI-driven tests for editing bindings between workspace items. Each test either loads a saved
 * scene by name or creates rectangles and text items with alt-clicks. It then enters bindings
 * editing and simulates clicks, drags, key presses and resizes through helpers inherited from
 * BrabedexTest. Afterwards it asserts on selection state, on whether bindings editing is active,
 * on keyframe and preview positions, on sizes and on colors. The two color-binding tests share the
 * private TestColorBinding helper, which runs a binding against preview items.
 */
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Externals.Mokus.UnityUtils.Testing.Util;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Brabedex.Scripts.Bindings;
using Assets.Brabedex.Scripts.Bindings.Properties;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Positioning;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Assets.UnityTestTools.Mokus;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using static Assets.Externals.Telriren.UnityUtils.Testing.Extensions.TestingGameObjectExtensions;

namespace Assets.Brabedex.Testing
{
	/// <summary>
	/// Every test method here is async and awaits each simulated input before the next step, so the
	/// UI has processed one action before the next begins.
	/// </summary>
	public class BindingsTest : BrabedexTest
	{
		/// <summary>
		/// Moving selection between items with bindings:
		/// First item should be able to stay in selection until transition to second item
		/// </summary>
		[TestMethod]
		public async Task MoveBindingsWithKeyboard()
		{
			await LoadFromStreamingAssets("MoveBindingsWithKeyboard");
			
			await SelectedArtboard.GetByName("Rectangle").SimulateAreaClick();
			
			await EditBindings();
			
			await PressKey(KeyCode.RightArrow);
		}
		
		[TestMethod]
		public async Task SelectItem()
		{
			await LoadFromStreamingAssets("BindingsSelection");
			
			var item = SelectedArtboard.GetByName("Group");
			var test = SelectedArtboard.GetByName("Test");
			await SelectItem(item);
			
			await EditBindings();

			// The binding row is matched by reference equality between its data item and the
			// "Test" item found in the scene, not by name.
			await Get<BindingPropertyItem>(i => i.Data.Item == test).SimulateAreaClick();
			
			// Binded item should be selected too
			AssertTrue(test.Selectable.IsSelected,"Should be selected");

			// A click outside must clear the selection that the binding row click produced,
			// proving the selection was not pinned by bindings mode.
			await test.ClickOutside();
			
			AssertFalse(test.Selectable.IsSelected,"Should not be selected");
		}
		
		 
		/// <summary>
		/// Changing bindings axis dropdown crashes the app.
		/// </summary>
		[TestMethod]
		public async Task ChangeToStatic()
		{
			var source = await CreateRectangleWithAltClick();
			await source.SimulateDrag();
			
			var target = await CreateRectangleWithAltClick();
			await StartCreatingBindings(source, target);
			
			AssertTrue(Workspace.IsEditingBindings, "Should be in bindings");
			
			await source.Content.SimulateAreaClick();

			// The X-axis scroll property editor is located by the name
			// ScrollExtensions.GetScrollAxisName returns for Axis.X, so that name and the view's
			// PropertyName must agree.
			var editor = Properties.Get<DragPropertyView>(v => v.PropertyName == ScrollExtensions.GetScrollAxisName(Axis.X));
			await editor.ComboBox.SimulateAreaClick(); // Open combobox dropdown
			
			
			// The dropdown entry is matched on its label text equalling the Static enum member's
			// ToString, so renaming that member changes which row is clicked.
			await editor.ComboBox.ListView.Get<ListViewStringComponent>(c => c.Text.text == MovementType.Static.ToString()).SimulateAreaClick();
			
			await TestBehaviour.Wait(); // Waiting for one cycle and ensuring, that bindings editing was closed
			
			AssertFalse(Workspace.IsEditingBindings, "Should exit bindings");
		}
		

		[TestMethod]
		public async Task ChangeBindingsAxis()
		{
			await LoadFromStreamingAssets("XYBindings");
			
			var testItem = SelectedArtboard.GetByName("Rectangle");

			await SelectItem(testItem);
			
			await EditBindings();
			
			// The axis combo box lives inside the bindings title, and "open" is judged by its
			// ListView object being active in the hierarchy.
			var comboBox = Workspace.Bindings.Title.Get<ButtonComboBox>();
			
			await comboBox.SimulateAreaClick();

			AssertTrue(comboBox.ListView.gameObject.activeInHierarchy, "ComboBox should open");
		}



		/// <summary>
		/// Relative position should be used if item is moved
		/// </summary>
		[TestMethod]
		public async Task RelativeBindings()
		{
			var source = await CreateRectangleWithAltClick();
			source.X = 0;
			await source.SimulateDrag();
			
			var target = await CreateRectangleWithAltClick();
			// All expected X values are offsets from this pre-binding position within a tolerance
			// of 3. The target is dragged 100 while editing, so the preview target expects +100.
			// Dragging the source preview by +100 expects +200, and dragging back by -100 expects
			// +100 again.
			var initialPosition = target.LocalPosition;
			await StartCreatingBindings(source, target);

			await target.SimulateDrag(100, 0);

			// Bindings editing is closed before the second drag, so that drag acts on the item
			// outside bindings mode.
			await Workspace.Bindings.EndEditButton.SimulateAreaClick();
			
			// Moving again to force update bindings
			await target.SimulateDrag(100, 0);

			// Both preview items are cast to Rectangle; the cast throws if GetPreviewItem returns
			// another item type.
			var previewRectangle = (Rectangle) GetPreviewItem(source);
			var previewTargetRectangle = (Rectangle)GetPreviewItem(target);
			AssertFuzzyEquals(previewTargetRectangle.X, initialPosition.x + 100,3.0f,"Should be at new position");

			await previewRectangle.Content.SimulateDrag(100, 0);
			
			AssertFuzzyEquals(previewTargetRectangle.X, initialPosition.x + 200,3.0f,"Should move to binded position");
			
			await previewRectangle.Content.SimulateDrag(-100, 0);
			
			AssertFuzzyEquals(previewTargetRectangle.X, initialPosition.x + 100,3.0f,"Should start from new position");
		}



		[TestMethod]
		public async Task BindingsRullerPosition()
		{
			var source = await CreateRectangleWithAltClick();
			await source.SimulateDragTo(Vector2.zero);
			var target = await CreateRectangleWithAltClick();

			await CreateColorBinding(source, target, Color.gray, false);

			// The static keyframe view is captured with its world position as the reference for
			// both later checks.
			var keyframe = Get<KeyframeView>(v=>v.IsStatic, false);

			var initialKeyframePosition = keyframe.RectTransform.position;
			
			// The drag starts at the middle-top point of the bindings panel rect, converted from
			// local to world space and then to screen space. It moves 100 units upward.
			var dragPosition = ((Vector2)Workspace.Bindings.RectTransform.TransformPoint(Workspace.Bindings.RectTransform.rect.MiddleTop())).CanvasToScreen();
			await new TestDragger(dragPosition, new Vector2(0,100)).Drag();
			
			// Keyframe items should be instances of the same prefab
			keyframe = Get<KeyframeView>(v=>v.IsStatic, false);
			AssertFuzzyEquals(keyframe.RectTransform.position.x,initialKeyframePosition.x, "Should be on the same position");

			// In editing mode bindings title is changed, but it should not break keyframes positioning
			await new TestDragger(Input.mousePosition, new Vector2(0,-100)).Drag();
			AssertFuzzyEquals(keyframe.RectTransform.position.x,initialKeyframePosition.x, "Should be on the same position");
		}

		[TestMethod]
		public async Task AlignInBindings()
		{
			var source = await CreateRectangleWithAltClick();
			// The source is given Drag horizontal movement at X 0, and the target is placed at the
			// artboard's right edge, so aligning changes the target's X.
			source.Horizontal = MovementType.Drag;
			source.X = 0;
			
			var target = await CreateRectangleWithAltClick();
			target.X = SelectedArtboard.Width;
			
			await source.SimulateAreaClick();

			await EditBindings();

			await MoveBindingsThumb(100);
			
			await target.SimulateAreaClick();
			
			// The align button chosen is the horizontal one whose align value is fuzzily 0. After
			// clicking it, the source must hold a non-empty X binding.
			await Get<AlignButton>(b=>b.AlignHorizontal && b.HorizontalAlignValue.FuzzyEquals(0.0f)).SimulateAreaClick();
			
			var item = source.GetBindings(Axis.X);
			AssertFalse(item.IsEmpty, "Binding should be created");


		}
		[TestMethod]	[OldArtboardSize]
		public async Task TestArtboardColorBinding()
		{
			var rectangle = await CreateRectangleWithAltClick();
			await rectangle.SimulateDragTo(Vector2.zero);

			// The artboard itself is the bound item here, and shouldAwait is passed as true.
			await TestColorBinding(rectangle, SelectedArtboard, true);
		}

		/// <summary>
		/// Binded item should update after source item resize without binding focus
		/// </summary>
		[TestMethod]
		public async Task BindingAltDrag()
		{
			var source = await CreateRectangleWithAltClick();
			await source.SimulateDrag();
			
			var target = await CreateRectangleWithAltClick();
			await StartCreatingBindings(source, target);

			await ResizeItem(target, 100, 100);

			// The first drag-duplicate key is held only for the duration of this drag and released
			// when the using block disposes it. The copy is expected under the name "Rectangle2"
			// with the same signed size as the resized target.
			using(new TestsKeyPress(ControlsConstants.DragDuplicateKeys.First()))
				await target.SimulateDrag(200, 0);
			
			var item = SelectedArtboard.GetByName("Rectangle2");
			AssertEquals(target.SignedSize, item.SignedSize, "Size should be equal");
		}

		/// <summary>
		/// Text items should not be dropped out of non-static bindings
		/// </summary>
		[TestMethod]
		public async Task TextResizeBindings()
		{
			var source = await CreateRectangleWithAltClick();
			await source.SimulateDrag();
			
			var target = await CreateTextItemWithAltClick();
			await target.SimulateDrag(0, -100);
			
			await StartCreatingBindings(source, target);

			// Resizing the text target by 300 while bindings are edited must leave the source's X
			// binding in place.
			await ResizeItem(target, 300, 300);

			AssertFalse(source.GetBindings(Axis.X).IsEmpty,"Bindings should be created");
		}

		[TestMethod]
		public async Task TestColorBinding()
		{
			var source = await CreateRectangleWithAltClick();
			await source.SimulateDragTo(Vector2.zero);
			
			var target = await CreateRectangleWithAltClick();
			await target.SimulateDrag(new Vector2(0, -100));

			await TestColorBinding(source, target);
		}

		/// <summary>
		/// The color returned by CreateColorBinding is used as the expected starting color of the
		/// bound preview. shouldAwait is only forwarded to CreateColorBinding.
		/// </summary>
		private async Task TestColorBinding(Rectangle rectangle, ItemBase boundItem, bool shouldAwait = false)
		{
			var targetColor = Color.green;
			var initialColor = await CreateColorBinding(rectangle, boundItem, targetColor, shouldAwait);

			await MoveBindingsThumb(-100); // To initial state

			var item = GetPreviewItem(rectangle);
			var boundItemPreview = GetPreviewItem(boundItem);
			
			AssertEquals(boundItemPreview.Color, initialColor, "Preview should be initial color");
			
			// Dragging the source preview by 120 to the right must switch the bound preview to
			// exactly the target color.
			await item.SimulateDrag(new Vector2(120,0));
			AssertEquals(boundItemPreview.Color, targetColor , "Preview should change color");
		}
	}
}
