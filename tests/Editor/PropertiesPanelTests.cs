using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Editor
{
    public class PropertiesPanelTests : CanvasHost
    {
        private string Shown => string.Join(", ", UnityEngine.Object.FindObjectOfType<PropertiesView>().GetAll<EditorView>(e => e.IsVisible).Select(e => e.EditorType));

        private static UnityEngine.UI.InputField Input(string property) => UnityEngine.Object.FindObjectOfType<PropertiesView>().Get<FloatEditorView>(v => v.isActiveAndEnabled && v.name == property).GetComponentInChildren<UnityEngine.UI.InputField>();

        private static string Field(string property) => Input(property).text;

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
            // Made in the middle of the 200x300 artboard, 100 wide and high; its place is counted from the
            // artboard's top left corner, down.
            Assert.Equal("50 100", Field("XProperty") + " " + Field("YProperty"));
        }

        [Fact]
        public void APressOnATextSelectsItAndItsFontSizeIsTypedInItsRow()
        {
            Press(ControlsConstants.CreateText);
            var text = (TextItem)Workspace.SelectedArtboard.EnumerateChildren().Single();
            Click(At(Workspace.SelectedArtboard) - new Vector2(200, 0));
            Click(At(text));
            Assert.Equal("Item, Text", Shown);

            Type("FontSizeProperty", "30");
            Assert.Equal(30, text.FontSize);
        }

        [Fact]
        public void ARectanglesXIsTypedInItsRowBelowTheTopPanel()
        {
            var rectangle = AddRectangle();

            Type("XProperty", "20");
            Assert.Equal(20, rectangle.X);
        }

        // A click on the property's field, a value typed, then Return.
        private static void Type(string property, string value)
        {
            Click(At(Input(property)));
            Input(property).text = value;
            Press(KeyCode.Return);
        }
    }
}
