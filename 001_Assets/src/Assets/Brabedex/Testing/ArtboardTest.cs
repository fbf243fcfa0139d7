/*
 * Tests for artboard behaviour that drive the editor through simulated drags, clicks and property
 * edits on the selected artboard, then check its position, size, stroke, colour or rendered
 * pixels. Each step is awaited before the next, so assertions see the state after the UI has
 * processed the input. Position and size checks use fuzzy comparisons with small tolerances,
 * because dragged and resized values may not land on exact numbers.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;
using global::Brabedex.Scripts.CameraControl;
using global::Brabedex.Scripts.UI;
using global::Brabedex.Scripts.UI.ArtboardParts;
using global::Brabedex.Scripts.UI.ColorPicker;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Testing {
    public class ArtboardTest : BrabedexTest {
        /// <summary>
        /// Tolerance for the size comparisons in the ResizeArtboard test, in the same units as
        /// SizeAbs.
        /// </summary>
        private const int MaxSizeDiff = 5;

        #region Test methods

        [TestMethod]
        public async Task ArtboardMask() {
            await LoadFromStreamingAssets("ArtboardMask");
            // Awaiting the camera's post-render before sampling means the colour is read from a
            // frame that already includes the mask.
            await Get<BrabedexCamera>().PostRender();
            // Samples the screen 30 units left of the artboard reference point, where the test
            // expects the workspace background to show instead of the rectangle.
            var color = ColorPickerPipette.GetScreenColor(SelectedArtboard.GetScreenPosition(new Vector2(-30, 0)));
            AssertEquals(color, Workspace.Background.Color, "Rectangle must be clipped by mask");
        }

        [TestMethod]
        public async Task MoveSelectedArtboardUnderObject() {
            var artboardPosition = SelectedArtboard.ArtboardPosition;
            var rectangle = await CreateRectangleWithAltClick();
            // Reselects the artboard after the rectangle is created, so the drag on the rectangle
            // is expected to move the artboard by the offset, within 3 units, rather than the
            // rectangle.
            await SelectArtboard(SelectedArtboard);
            int offset = 100;

            await rectangle.SimulateDrag(offset, 0);

            AssertFuzzyEquals(SelectedArtboard.ArtboardPosition.x, artboardPosition.x + offset, 3, "Artboard should move");
        }

        [TestMethod]
        public async Task MoveArtboardAndUndo() {
            var artboard = SelectedArtboard;
            var initialPosition = artboard.Container().ViewContainer.RectTransform.localPosition;
            var offset = 100;
            // Drags by the name label; the undo check below compares only x and y through the
            // Vector2 cast, so z is ignored.
            await artboard.Container().ArtboardName.SimulateDrag(offset, 0);
            AssertFuzzyEquals(artboard.Container().ViewContainer.RectTransform.localPosition.x,
                initialPosition.x + offset, 3, "Position should match");
            await Undo();
            AssertFuzzyEquals((Vector2)artboard.Container().ViewContainer.RectTransform.localPosition, (Vector2)initialPosition, 3, "Should return to original position");
        }

        [TestMethod]
        public async Task SymmetricalResize() {
            var offset = new Vector2(100f, 0);
            var size = SelectedArtboard.SignedSize;
            // Symmetrical resize: the right edge is pulled 100 units outward with the symmetric
            // flag set, so the opposite edge is expected to move too. A width w should become w +
            // 200, within 6 units.
            await ResizeArtboard(SelectedArtboard, SelectedArtboard.SignedSize + offset, Vector2.right, true);
            AssertFuzzyEquals(SelectedArtboard.SignedSize, size + offset * 2f, 6);
        }

        [TestMethod]
        public async Task StrokeWidth() {
            var newSize = SelectedArtboard.SignedSize + new Vector2(100, 100);
            await ResizeArtboard(SelectedArtboard, newSize);
            await SelectArtboard(SelectedArtboard);
            // Clicks the bool editor to turn the stroke on before setting its width.
            await this.GetPropertyEditor<BoolEditorView>(ItemProperty.IsStrokeEnabled).SimulateAreaClick();
            var strokeWidthEditor = this.GetPropertyEditor<FloatEditorView>(ItemProperty.StrokeWidth);
            var strokeWidth = 50;
            strokeWidthEditor.TestChangeValue(strokeWidth);
            // Lets the value change from the float editor reach the artboard before the assertions
            // read it.
            await TestBehaviour.Wait();
            AssertEquals(SelectedArtboard.StrokeWidth, (float)strokeWidth, "Width should equal");
            AssertEquals(SelectedArtboard.IsStrokeEnabled, true, "Should be enabled");
            // With a stroke of width 50, the item image size is still expected to equal SizeAbs.
            AssertEquals(SelectedArtboard.ItemImage.Size, SelectedArtboard.SizeAbs, "Size should equal");
        }

        [TestMethod]
        public async Task CreateArtboardTest() {
            var oldArtboard = SelectedArtboard;
            var newArtboard = await CreateArtboard();
            await TestBehaviour.Wait();
            // Two root items means the original artboard plus the new one, which should be named
            // "Artboard1" and selected.
            AssertEquals(Workspace.Current.Root.Count, 2, "New artboard should be created");
            AssertEquals(Workspace.SelectedContainer.Artboard.ItemName, "Artboard1", "New artboard should be selected");
            AssertEquals(Workspace.SelectedContainer.Artboard, newArtboard, "New artboard should be selected");
            AssertTrue(newArtboard.transform.position.x > oldArtboard.transform.position.x, "New artboard should be to the right");
        }

        [TestMethod]
        public async Task ResizeArtboard() {
            var artboard = Workspace.SelectedContainer.Artboard;
            var size = artboard.SizeAbs;
            await CreateArtboard();
            var secondArtboard = Workspace.SelectedContainer.Artboard;
            var offset = new Vector2(100, 0f);

            // Resizes the first artboard after a second exists. The size is then expected to
            // spread to the second artboard, the preview, and artboards created later, each within
            // MaxSizeDiff.
            await ResizeArtboard(artboard, artboard.SizeAbs + offset);
            await TestBehaviour.Wait();

            var newSize = size + offset;
            AssertFuzzyEquals(artboard.SizeAbs, newSize, MaxSizeDiff, "Size should change to new size");
            AssertTrue(secondArtboard.SizeAbs.FuzzyEquals(newSize, MaxSizeDiff), "Second artboard size should change to new size");
            AssertTrue(Workspace.Preview.Artboard.SizeAbs.FuzzyEquals(newSize, MaxSizeDiff), "Preview artboard size should change to new size");
            await CreateArtboard();
            AssertTrue(Workspace.SelectedContainer.Artboard.SizeAbs.FuzzyEquals(newSize, MaxSizeDiff), "New artboard size should change to new size");
        }

        [TestMethod]
        public async Task TestArtboardColor() {
            var firstArtboard = SelectedArtboard;
            // The colour is set directly. The new artboard becomes selected, so clicking the first
            // one again should make the preview show red.
            SelectedArtboard.Color = Color.red;
            await CreateArtboard();
            await firstArtboard.SimulateAreaClick();
            AssertEquals(ArtboardPreview.Color, firstArtboard.Color);
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task MoveArtboard() {
            var initialSize = Workspace.Current.Properties.ArtboardSize;
            var artboard = SelectedArtboard;
            var artboard1 = await CreateArtboard();
            var artboard2 = await CreateArtboard();
            await MoveWorkspace(-300f);
            await CreateDefaultTransition(artboard, artboard2);
            var initialPosition = artboard.ArtboardPosition;
            var offset = 200;

            // Drags through the focus view's name label. The checks expect only the position to
            // change, while every artboard keeps the workspace's artboard size and a scale of one.
            await artboard.Container().FocusView.ArtboardName.SimulateDrag(offset, 0);

            AssertFuzzyEquals(artboard.ArtboardPosition.x, initialPosition.x + offset, 3, "Position should change");
            AssertEquals(artboard2.SizeAbs, (Vector2)initialSize,
                "Artboard size should not change");
            AssertEquals(artboard1.SizeAbs, (Vector2)initialSize,
                "Artboard size should not change");
            AssertEquals(artboard.SizeAbs, (Vector2)initialSize, "Artboard size should not change");
            AssertEquals((Vector2)artboard.RectTransform.localScale, Vector2.one, "Artboard scale should not change");
        }

        #endregion
    }
}
