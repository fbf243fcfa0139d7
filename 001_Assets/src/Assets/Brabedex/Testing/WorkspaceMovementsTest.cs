/*
 * Tests workspace navigation. It covers panning by middle-button drag and by Space plus
 * left-button drag, and zooming with the top panel's percent stepper. It also covers the hotkeys
 * for default zoom, fitting to an object and fitting artboards to the screen. Initialize caches
 * the zoom stepper once, after base initialization. Every test reads zoom and content position
 * from the workspace's ScrollableContainer.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.UnityTestTools.Mokus;
using Brabedex.Scripts.Constants;
using UnityEngine;
using static Assets.Brabedex.Scripts.Constants.ControlsConstants;
using static Assets.Brabedex.Scripts.Constants.WorkspaceConstants;

namespace Assets.Brabedex.Testing
{
    public class WorkspaceMovementsTest : BrabedexTest
    {
        /// <summary>
        /// Tolerance for content position after a drag. A 100 unit drag passes if the content moved
        /// between 98 and 102.
        /// </summary>
        private const float MovementDelta = 2;
        private PercentsNumericStepper _zoomNumericStepper;

        protected override void Initialize()
        {
            base.Initialize();
            // base.Initialize runs first because the stepper is looked up through the workspace's
            // top panel.
            _zoomNumericStepper = Workspace.TopPanel.Get<PercentsNumericStepper>();
        }

        [TestMethod]
        public async Task MoveWorkspace()
        {
            var initialPosition = Workspace.ScrollableContainer.ContentPosition;
            var moveOffset = new Vector2(100, 0);
            await Workspace.Background.SimulateDrag(moveOffset, MouseButton.Middle);
            AssertFuzzyEquals(
                initialPosition + moveOffset,
                Workspace.ScrollableContainer.ContentPosition,
                MovementDelta,
                "Workspace should be moved"
            );
            // The key stays held until the TestsKeyPress is disposed at the end of the using
            // block, so both the drag and the assertion run while Space is down.
            using (new TestsKeyPress(KeyCode.Space))
            {
                // Drags by the opposite offset, so the content should end at its starting
                // position.
                await Workspace.Background.SimulateDrag(-moveOffset, MouseButton.Left);
                
                AssertFuzzyEquals(
                    initialPosition,
                    Workspace.ScrollableContainer.ContentPosition,
                    MovementDelta,
                    "Workspace should be moved back"
                );
            }
        }

        [TestMethod]
        public async Task TestZoomInOutWithButtons()
        {
            // Starts from zoom 1. One up step must raise the zoom and ten down steps must bring it
            // below 1.
            AssertFuzzyEquals(Workspace.ScrollableContainer.Zoom, 1, "Zoom should be 1");
            await _zoomNumericStepper.UpButton.SimulateAreaClick();
            AssertTrue(Workspace.ScrollableContainer.Zoom > 1, "Zoom should be greater ");
            for (var i = 0; i < 10; i++)
            {
                await _zoomNumericStepper.DownButton.SimulateAreaClick();
            }
            AssertTrue(Workspace.ScrollableContainer.Zoom < 1, "Zoom should be less than 1");
        }

        [TestMethod]
        public async Task TestDefaultZoomHotkey()
        {
            await PressZoomUpButton(5);
            AssertTrue(Workspace.ScrollableContainer.Zoom > 1, "Zoom should be greater than 1");
            
            await PressKey(ZoomToDefault);
            // Waits one step of the test timer before checking that the hotkey has returned zoom
            // to 1.
            await TestBehaviour.Wait(1);
            
            AssertFuzzyEquals(Workspace.ScrollableContainer.Zoom, 1, "Zoom should return to 1");
        }
        
        [TestMethod]
        public async Task TestFitToObjectHotkey()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await PressKey(FitToObject);
            await TestBehaviour.WaitHalfSecond();
            
            // Checks both that the whole rectangle is framed and that the zoom rose above 1.
            AssertTrue(IsFullyVisible(rectangle.RectTransform), "Should be fully visible");
            AssertTrue(Workspace.ScrollableContainer.Zoom > 1, "Zoom should be greater than 1");
        }

        [TestMethod]
        public async Task TestFitToScreenHotkey()
        {
            for (var i = 0; i < 10; i++)
            {
                await CreateArtboard();
            }
            
            await PressKey(Scripts.Constants.ControlsConstants.FitToScreen);
            await TestBehaviour.WaitHalfSecond();
            
            // After fitting to the screen, artboards 0 through 9 of the workspace root are each
            // checked for full visibility.
            for (var i = 0; i < 10; i++)
            {
                var artboard = Workspace.Root.GetArtboard(i);
                AssertTrue(IsFullyVisible(artboard.RectTransform), $"Artboard {i} should be fully visible");
            }
        }
        
        private async Task PressZoomUpButton(int times)
        {
            // Every click happens with Left Shift held; the key is released when the using block
            // ends, after the last click.
            using (new TestsKeyPress(KeyCode.LeftShift))
            {
                for (var i = 0; i < times; i++)
                {
                    await _zoomNumericStepper.UpButton.SimulateAreaClick();
                }
            }
        }
    }
}
