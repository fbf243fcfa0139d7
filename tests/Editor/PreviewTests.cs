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
            Assert.False(preview.gameObject.activeSelf);

            Click(At(Workspace.TopPanel.PreviewToggle));
            Step(20);
            Assert.True(preview.gameObject.activeSelf);
            Assert.Equal(size, preview.RectTransform.rect.size);
            Assert.Equal(UnityEngine.Vector3.one, preview.transform.localScale);
        }
    }
}
