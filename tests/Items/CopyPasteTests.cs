/*
 * Checks copy, cut, paste and duplicate as a user reaches them: hotkeys, the context menu, an Alt
 * drag, and text on the system clipboard. Each test builds items on the selected artboard and
 * reads the result through the Layers and Selected lists of ItemsHost. Copies are compared with
 * their originals by reference and with IsPropertiesIdentical.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Items
{
    public class CopyPasteTests : ItemsHost
    {
        [Fact]
        public void CopyAndPasteHotkeysPasteACopyInPlace()
        {
            var rectangle = AddRectangle();

            Press(ControlsConstants.Copy);
            Press(ControlsConstants.Paste);

            var copy = (Rectangle)Selected.Single();
            // A paste puts the copy above the original, in the same place, and selects it.
            Assert.True(Layers.SequenceEqual(new ItemBase[] { rectangle, copy }));
            Assert.Equal(rectangle.LocalPosition, copy.LocalPosition);
            Assert.True(rectangle.IsPropertiesIdentical(copy));
        }

        [Fact]
        public void CutHotkeyTakesTheItemAwayAndPasteBringsItBack()
        {
            var rectangle = AddRectangle();

            Press(ControlsConstants.Cut);
            Assert.Empty(Layers);
            Press(ControlsConstants.Paste);

            // Cut empties the artboard, and the paste brings back an item with the same name.
            Assert.Equal(rectangle.ItemName, Layers.Single().ItemName);
        }

        [Fact]
        public void DuplicateHotkeyDuplicatesAnArtboardPickedByItsName()
        {
            var artboard = Workspace.SelectedArtboard;
            // With the artboard's name field clicked, the duplicate hotkey copies the artboard
            // itself, and the new artboard becomes the selection.
            Click(At(artboard.Container().FocusView.ArtboardName.InputField));

            Press(ControlsConstants.Duplicate);

            Assert.Equal(2, Workspace.Current.ArtboardsCount);
            Assert.False(artboard == Selected.Single());
        }

        [Fact]
        public void CopyThenPasteHereFromTheContextMenuPastesWhereTheMenuOpened()
        {
            var rectangle = AddRectangle();
            ContextMenu(rectangle, Vector2.zero, Messages.ContextMenu.Copy);

            // Paste here places the copy by where this second menu opened, so the copy moves away
            // from the original, unlike a plain paste.
            ContextMenu(rectangle, new Vector2(30, -20), Messages.ContextMenu.PasteHere);

            var copy = Layers.Last();
            Assert.False(rectangle == copy);
            Assert.Equal(rectangle.LocalPosition + new Vector2(80, -70), copy.LocalPosition);
        }

        [Fact]
        public void RectangleDraggedWithAltOntoAnotherArtboardLeavesACopyThere()
        {
            var rectangle = AddRectangle();
            ClickTopPanel("ArtboardButton");
            var second = Workspace.SelectedArtboard;

            // Holding the first of DragDuplicateKeys through the hover and the drag turns the move
            // into a copy left on the second artboard. The original stays on the first artboard.
            using (new TestsKeyPress(ControlsConstants.DragDuplicateKeys.First()))
            {
                MoveOver(At(rectangle));
                Run(At(rectangle).SimulateDragTo(At(second)));
            }

            // The copy is found by name on the second artboard.
            Assert.True(second == second.GetByName(rectangle.ItemName)?.ParentArtboard);
            Assert.False(second == rectangle.ParentArtboard);
        }

        [Fact]
        public void TextCopiedInAnotherProgramIsPastedAsAText()
        {
            // Plain text on the system clipboard pastes as a new text item.
            GUIUtility.systemCopyBuffer = "Hello";

            Press(ControlsConstants.Paste);

            Assert.Equal("Hello", ((TextItem)Layers.Single()).Text);
        }

        [Fact]
        public void ItemsCopiedInAnotherWindowArePasted()
        {
            var rectangle = AddRectangle();
            rectangle.Radius = 12;
            Press(ControlsConstants.Copy);
            var copied = GUIUtility.systemCopyBuffer;
            // The text before the first '|' is replaced, and the rest is kept. That rest is
            // expected to be enough to rebuild the rectangle, including its radius of 12, as items
            // from another window.
            GUIUtility.systemCopyBuffer = "another window" + copied.Substring(copied.IndexOf('|'));

            Press(ControlsConstants.Paste);

            var copy = (Rectangle)Selected.Single();
            Assert.False(rectangle == copy);
            // On failure, the message names the first property that differs.
            Assert.True(rectangle.IsPropertiesIdentical(copy), ItemUtil.FirstPropertyDifference(rectangle, copy)?.Name);
        }
    }
}
