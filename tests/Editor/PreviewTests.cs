/*
 * Works the preview window as a user would: its top panel toggle hides and shows it, a corner drag
 * resizes it, and a click inside it plays an interaction. Stepping 20 frames gives the window's
 * hide and show enough time to finish.
 */
using Xunit;

namespace Brabedex.Tests.Editor
{
    public class PreviewTests : CanvasHost
    {
        [Fact]
        public void ToggleHidesAndShowsTheWindow()
        {
            var preview = Workspace.Preview;
            var size = preview.RectTransform.rect.size;
            Click(At(Workspace.TopPanel.PreviewToggle));
            Step(20);
            // After the toggle and 20 frames, the preview's object is inactive.
            Assert.False(preview.gameObject.activeSelf);

            Click(At(Workspace.TopPanel.PreviewToggle));
            Step(20);
            Assert.True(preview.gameObject.activeSelf);
            // Shown again, the window has its old size and a scale of one.
            Assert.Equal(size, preview.RectTransform.rect.size);
            Assert.Equal(UnityEngine.Vector3.one, preview.transform.localScale);
        }

        [Fact]
        public void DraggedCornerResizesTheWindow()
        {
            var preview = Workspace.Preview;
            var size = preview.RectTransform.rect.size;

            // The LeftTop resizer is dragged up and to the left by (-40, 40), which grows each
            // side by 40.
            Drag(At(preview.transform.Find("PreviewResizer/LeftTop")), new UnityEngine.Vector2(-40, 40));

            Assert.Equal(size + new UnityEngine.Vector2(40, 40), preview.RectTransform.rect.size);
        }

        [Fact]
        public void ClickInteractionPlaysIntoTheHomeArtboard()
        {
            // The interaction starts from the moved rectangle on the second artboard and leads to
            // the first artboard, which is the home one.
            var transition = AddClickInteraction(true, out var moved);
            Assert.True(transition.Target.IsHome);
            var preview = Workspace.Preview.Artboard;
            Step(5);
            // After a few frames, the preview shows the second artboard, the one that was selected
            // last.
            Assert.Equal(moved.ParentArtboard.ItemName, preview.ItemName);
            var item = preview.GetCorrespondingItem(moved);
            var start = item.LocalPosition;
            var end = transition.Target.GetCorrespondingItem(moved).LocalPosition;

            Click(At(item));
            Assert.Equal(transition.Target.ItemName, preview.ItemName);
            // Right after the click, the preview already shows the target artboard, and the item
            // lies strictly between the two places. In the target it is 60 further left, so the
            // end lies left of the start.
            Assert.InRange(item.LocalPosition.x, end.x + 1, start.x - 1);
            Step(20);
            // After 20 frames, the item has reached its place in the target artboard.
            Assert.Equal(end, item.LocalPosition);
        }
    }
}
