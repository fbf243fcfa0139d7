using System.Linq;
using Assets.Brabedex.Scripts.Properties;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.UI.ArtboardParts;
using Xunit;

namespace Brabedex.Tests.Editor
{
    public class PropertiesPanelTests : CanvasHost
    {
        private string Shown => string.Join(", ", UnityEngine.Object.FindObjectOfType<PropertiesView>().GetAll<EditorView>(e => e.IsVisible).Select(e => e.EditorType));

        [Fact]
        public void ArtboardAndThenRectangleShowTheirEditors()
        {
            var rectangle = AddRectangle();
            var artboard = Workspace.SelectedArtboard;
            Click(At(artboard.Container().FocusView.ArtboardName));
            Assert.Equal("Artboard", Shown);

            // On a selected artboard, a double click selects its item.
            Click(At(rectangle), clicks: 2);
            Assert.Equal("Item, Rectangle", Shown);
        }
    }
}
