/*
 * Checks that the preview panel opens inside the screen and shows the workspace's selected
 * artboard.
 */
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Preview
{
    public class PreviewPanelTests : EditorHost
    {
        [Fact]
        public void PreviewOpensOnTheScreenWithTheSelectedArtboard()
        {
            var corners = new Vector3[4];
            Workspace.Preview.RectTransform.GetWorldCorners(corners);

            // Corner 0 is bottom-left and corner 2 top-right in world space, compared with the
            // screen's size in pixels.
            Assert.True(corners[0].x >= 0 && corners[0].y >= 0 && corners[2].x <= Screen.width && corners[2].y <= Screen.height, $"{corners[0]} {corners[2]}");
            Assert.Equal(Workspace.SelectedArtboard.ItemName, Workspace.Preview.Artboard.ItemName);
        }
    }
}
