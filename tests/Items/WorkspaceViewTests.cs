/*
 * Drives the editor's workspace with simulated input and checks where its scrollable container
 * ends up. Panning and the wheel use the container's content position, and the typed percent, the
 * zoom hotkeys and fit to screen use its zoom. The pan and wheel tests read the content position
 * before acting and expect it moved by exactly the input's offset. All of them go through the
 * Workspace that ItemsHost provides, stepping frames so the input is applied before the assert.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Brabedex.Tests.Items
{
    public class WorkspaceViewTests : ItemsHost
    {
        /// <summary>
        /// Screen point treated as bare workspace for the drags, the wheel and the click that ends
        /// an edit; the tests rely on no item covering it.
        /// </summary>
        private static readonly Vector2 Empty = new Vector2(400, 300);

        private Vector2 ContentPosition => Workspace.ScrollableContainer.ContentPosition;

        [Fact]
        public void DraggingWithTheMiddleButtonPansTheWorkspace()
        {
            var before = ContentPosition;

            // The dragger moves from Empty by (60, -40), and the assert adds the same delta, so
            // panning here is one-to-one in screen units at the starting zoom.
            Run(new TestDragger(Empty, new Vector2(60, -40)) { Button = MouseButton.Middle }.Drag());

            Assert.Equal(before + new Vector2(60, -40), ContentPosition);
        }

        [Fact]
        public void ThePanKeyShowsTheHandAndDraggingPans()
        {
            var before = ContentPosition;

            using (new TestsKeyPress(ControlsConstants.WorkspaceDragKey))
            {
                // One frame with the key down, so the cursor change is applied before it is
                // checked.
                Step();
                Assert.Equal("HandCursor", Cursor.CurrentTexture?.name);
                Run(new TestDragger(Empty, new Vector2(-30, 20)).Drag());
            }
            // A frame after the key is released, so the cursor can be back to none when asserted.
            Step();

            Assert.Equal(before + new Vector2(-30, 20), ContentPosition);
            Assert.Null(Cursor.CurrentTexture);
        }

        [Fact]
        public void TheWheelScrollsTheWorkspace()
        {
            var before = ContentPosition;

            // What the event system's input module sends for the wheel, to the object under the pointer.
            MouseSimulation.MoveCursor(Empty);
            // Wheel moved 2 up; the same delta goes into the event below.
            Input.mouseScrollDelta = new Vector2(0, 2);
            ExecuteEvents.ExecuteHierarchy(MouseSimulation.ObjectAt(Empty), new PointerEventData(EventSystem.current) { position = Empty, scrollDelta = Input.mouseScrollDelta }, ExecuteEvents.scrollHandler);
            Step();

            // Worked: a scroll y of 2 gives an expected shift of (0, -2 * ScrollSensitivity), so
            // one wheel unit moves the content by the sensitivity, against the wheel's sign.
            Assert.Equal(before + new Vector2(0, -2 * ControlsConstants.ScrollSensitivity), ContentPosition);
        }

        [Fact]
        public void ThePercentTypedInTheZoomStepperZooms()
        {
            var stepper = Workspace.TopPanel.Get<PercentsNumericStepper>();
            Click(At(stepper.InputField));
            // Text set directly while the field has focus from the click before.
            stepper.InputField.text = "250%";
            // A press elsewhere ends the edit.
            Click(Empty);

            // 250% is read as 2.5 and lands both as the container's zoom and as its content's
            // zoom.
            Assert.Equal(2.5f, Workspace.ScrollableContainer.Zoom);
            Assert.Equal(2.5f, Workspace.ScrollableContainer.ContentZoom);
        }

        [Fact]
        public void TheZoomHotkeysZoomInAndOutByTwice()
        {
            Press(ControlsConstants.ZoomIn);
            // Thirty frames let any zoom transition finish before the value is read.
            Step(30);
            // From the starting zoom the hotkey doubles to 2, and the stepper shows it as 200%.
            Assert.Equal(2f, Workspace.ScrollableContainer.ContentZoom);
            Assert.Equal("200%", Workspace.TopPanel.Get<PercentsNumericStepper>().InputField.text);

            Press(ControlsConstants.ZoomOut);
            Press(ControlsConstants.ZoomOut);
            Step(30);
            // Two zoom-outs from 2 halve twice: 2 to 1 to 0.5.
            Assert.Equal(0.5f, Workspace.ScrollableContainer.ContentZoom);
        }

        [Fact]
        public void FitToScreenShowsTheArtboardsAsLargeAsTheWorkspaceAllows()
        {
            var view = (RectTransform)Workspace.transform;
            var artboard = Workspace.SelectedArtboard.RectTransform;

            Press(ControlsConstants.FitToScreen);
            Step(60);

            var shown = artboard.GetScreenBounds();
            var room = view.GetScreenBounds();
            // The expected zoom is the smaller of the room-to-artboard ratios for the 200x300
            // artboard, so it fits both ways; e.g. an 800x900 view gives min(4, 3) = 3, compared
            // to three decimals.
            Assert.Equal(Mathf.Min(room.width / 200, room.height / 300), Workspace.ScrollableContainer.ContentZoom, 3);
            // Centres within one unit, so fitting also centres the artboard in the view.
            Assert.True((shown.center - room.center).magnitude < 1, shown + " in " + room);
        }
    }
}
