/*
 * Drives the properties panel through the editor: the selection picks which editors are visible,
 * values typed into fields change items and can be undone, and buttons, toggles and align actions
 * change the selected items. Shown lists the editor type of each visible editor, joined by commas,
 * so a test can compare the whole set as one string.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Positioning;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Editor
{
    public class PropertiesPanelTests : CanvasHost
    {
        /// <summary>
        /// The types are listed in the order GetAll finds the visible editors.
        /// </summary>
        private string Shown => string.Join(", ", Properties.GetAll<EditorView>(e => e.IsVisible).Select(e => e.EditorType));

        [Fact]
        public void ArtboardAndThenRectangleShowTheirEditorsAndEditIt()
        {
            var rectangle = AddRectangle();
            var artboard = Workspace.SelectedArtboard;
            Click(At(artboard.Container().FocusView.ArtboardName));
            // With the artboard selected by its name, only the artboard editor is visible.
            Assert.Equal("Artboard", Shown);

            // On a selected artboard, a double click selects its item.
            Click(At(rectangle), clicks: 2);
            Assert.Equal("Item, Rectangle", Shown);
            // Made in the middle of the 200x300 artboard, 100 wide and high; its place is counted from the
            // artboard's top left corner, down.
            Assert.Equal("50 100", Field("XProperty").text + " " + Field("YProperty").text);

            // A typed width changes the item, and undo brings it back; letters are refused.
            Type("WidthProperty", "140");
            Assert.Equal(140, rectangle.SizeAbs.x);
            Press(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal(100, rectangle.SizeAbs.x);
            // Undo also puts the old value back into the field.
            Assert.Equal("100", Field("WidthProperty").text);
            // A value that is not a number leaves both the item's width and the field's text
            // unchanged.
            Type("WidthProperty", "abc");
            Assert.Equal(100, rectangle.SizeAbs.x);
            Assert.Equal("100", Field("WidthProperty").text);
        }

        [Fact]
        public void APressOnATextSelectsItAndItsFontSizeIsTypedInItsRow()
        {
            Press(ControlsConstants.CreateText);
            var text = (TextItem)Workspace.SelectedArtboard.EnumerateChildren().Single();
            // A click on the background deselects the text first, so the following press on it
            // selects it again.
            Click(At(Workspace.SelectedArtboard) - new Vector2(200, 0));
            Click(At(text));
            Assert.Equal("Item, Text", Shown);

            Type("FontSizeProperty", "30");
            Assert.Equal(30, text.FontSize);
        }

        [Fact]
        public void TheRotationsMinusButtonTurnsTheRectangleByAStep()
        {
            var rectangle = AddRectangle();

            // The rotation row's minus button turns the rectangle by a step of -45 degrees.
            Click(At(Properties.Get<Button>(b => b.name == "MinusButton")));

            Assert.Equal(-45, rectangle.Rotation, 1);
        }

        [Fact]
        public void ATextsAlignAndStyleTogglesFormatIt()
        {
            Press(ControlsConstants.CreateText);
            var text = (TextItem)Workspace.SelectedArtboard.EnumerateChildren().Single();

            Click(At(Properties.Get<Toggle>(t => t.name == "MiddleToggle")));
            Click(At(Properties.Get<Toggle>(t => t.name == "BoldToggle")));

            // The middle toggle makes the align UpperCenter, so the text stays on its upper row.
            Assert.Equal(TextAnchor.UpperCenter, text.Align);
            Assert.Equal(FontStyle.Bold, text.FontStyle);
        }

        [Fact]
        public void ARectanglesXIsTypedInItsRowBelowTheTopPanel()
        {
            var rectangle = AddRectangle();

            Type("XProperty", "20");
            Assert.Equal(20, rectangle.X);
        }

        [Fact]
        public void AlignLeftAlignsTheSelectedItemsOfTwoArtboardsInTheirArtboards()
        {
            var first = AddRectangle();
            ClickTopPanel("ArtboardButton");
            // The second rectangle is made on the second artboard and moved 60 to the right, which
            // puts it at a different x from the first.
            var second = AddRectangle();
            Drag(At(second), new Vector2(60, 0));
            using (new TestsKeyPress(KeyCode.LeftShift))
            {
                Click(At(first));
            }

            // The align buttons are looked for under the parent of the properties panel.
            Click(At(Properties.transform.parent.Get<AlignButton>(b => b.name == "AlignLeft")));

            // Each item is aligned within its own artboard, so the two x values in their artboards
            // match.
            Assert.Equal(first.PositionInArtboard.x, second.PositionInArtboard.x);
        }
    }
}
