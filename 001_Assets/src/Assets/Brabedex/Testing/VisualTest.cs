/*
 * Renders specific scenes and samples screen pixels to check how they are drawn: rotated content
 * outside an artboard, masks, mask strokes, rounded corners and stroke colors. Each test forces a
 * camera PostRender before reading a pixel with ColorPickerPipette. The item-local point is first
 * converted to a screen position. Areas that are masked or cut away are expected to show the
 * artboard's own color.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.UI.ColorPicker;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;
using global::Brabedex.Scripts.CameraControl;
using global::Brabedex.Scripts.UI.ColorPicker;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class VisualTest : BrabedexTest
    {
        [TestMethod]
        public async Task RotationOutsideArtboard()
        {
            await LoadFromStreamingAssets("RotationOutsideArtboard");
            await Get<BrabedexCamera>().PostRender();
            // Samples at x = Width / 2 and y = -Height + 5, the horizontal middle, 5 units in from
            // the artboard's -Height edge. For a 400 high artboard that is y = -395. A strong red
            // with zero green and blue is expected there.
            var color = ColorPickerPipette.GetScreenColor(SelectedArtboard.GetScreenPosition(new Vector2(SelectedArtboard.Width / 2f, -SelectedArtboard.Height + 5)));
            AssertTrue(color.r > 0.8f && color.g == 0 && color.b == 0, "Should be red color");
        }

        [TestMethod]
        public async Task RectangleMask()
        {
            await LoadFromStreamingAssets("Mask");
            ItemBase rectangle = SelectedArtboard.GetByName("Rectangle");
            await TestBehaviour.WaitLonger();
            await Get<BrabedexCamera>().PostRender();
            
            // Samples 10 units left of the rectangle's origin, a point this scene expects to be
            // masked, so the artboard color must show.
            var color = ColorPickerPipette.GetScreenColor(rectangle.GetScreenPosition(new Vector2(-10, 0)));
            
            AssertEquals(color, (Color) SelectedArtboard.Color, "Rectangle should be masked");
        }
        
        [TestMethod]
        public async Task MaskStroke()
        {
            await LoadFromStreamingAssets("MaskStroke");
            var rectangle = SelectedArtboard.GetByName("Rectangle");
            // Widens the stroke to 100, then reads the pixel at the rectangle's center offset,
            // which this scene expects to be black.
            rectangle.StrokeWidth = 100;
            await TestBehaviour.Wait();
            await Get<BrabedexCamera>().PostRender();
            
            var color = ColorPickerPipette.GetScreenColor(rectangle.GetScreenPosition(rectangle.CenterOffset));
            
            AssertEquals(color, Color.black, "Should be black color");
        }

        [TestMethod]
        public async Task TestRoundCorners()
        {
            var rectangle = await CreateRectangleDefault();
            rectangle.Color = Color.red;
            // Sets the corner radius to 50 through the property editor, the same path a user edit
            // takes.
            GetPropertyEditor<Brabedex.Scripts.Properties.FloatEditorView>(ItemProperty.Radius).TestChangeValue(50);
            await ClearSelection();
            // The sample point is 5 units along the axis direction from the rectangle's origin,
            // where the test expects the rounded-off corner to leave the artboard color visible.
            var positionInRectangle = Scripts.Constants.WorkspaceConstants.AxisDirection * 5f;
            await rectangle.MoveMouseToPosition(positionInRectangle);
            await Get<BrabedexCamera>().PostRender();

            var color = ColorPickerPipette.GetScreenColor(rectangle.GetScreenPosition(positionInRectangle));
            
            AssertEquals(color, (Color) SelectedArtboard.Color, "Corner should be transparent");
        }
        
        [TestMethod]
        public async Task StrokeColor()
        {
            var rectangle = await CreateRectangleDefault();
            rectangle.StrokeWidth = 10;
            rectangle.IsStrokeEnabled = true;
            // Checks three colors in turn on the same rectangle, so each change must reach the
            // rendered stroke.
            await TestStrokeColor(rectangle, Color.red);
            await TestStrokeColor(rectangle, Color.green);
            await TestStrokeColor(rectangle, Color.gray);
        }

        private async Task TestStrokeColor(Rectangle rectangle, Color color)
        {
            rectangle.StrokeColor = color;
            await TestBehaviour.Wait();
            // With a 10 wide stroke, a point 5 units along the axis direction from the origin is
            // expected to lie on the stroke. AssertFuzzyEquals leaves room for small rendering
            // differences.
            var positionInRectangle = Scripts.Constants.WorkspaceConstants.AxisDirection * 5;
            await Get<BrabedexCamera>().PostRender();
           
            var screenColor = ColorPickerPipette.GetScreenColor(rectangle.GetScreenPosition(positionInRectangle));
            
            AssertFuzzyEquals(color, screenColor, $"Corner should be stroke color {color} screenColor {screenColor}");
        }
    }
}
