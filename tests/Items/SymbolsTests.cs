/*
 * Checks how a selection becomes a symbol and how symbols are used from the library. The tests
 * create symbols through the button, the dialog and the hotkey, enter one by a double click, and
 * leave it through the document path or undo. They also break a symbol back into a group, and
 * rename, duplicate and delete one from its row's context menu. CreateSymbol and LibraryRows are
 * shared by the tests. LibraryRows switches the panel to the library each time before reading its
 * rows.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Items
{
    public class SymbolsTests : ItemsHost
    {
        // The selection made a symbol through the top panel's button and the dialog's name.
        private SymbolItem CreateSymbol(string name)
        {
            ClickTopPanel("CreateSymbolButton");
            var dialog = Workspace.Dialogs.CreateSymbol;
            Assert.True(dialog.IsVisible);
            dialog.Get<InputField>().text = name;
            Click(At(dialog.CreateButton));
            // The new symbol's item replaces the selection and is selected.
            return (SymbolItem)Selected.Single();
        }

        private SymbolListViewItem[] LibraryRows()
        {
            Click(At(Object.FindObjectOfType<HierarchyAndLibrary>().LibraryToggle));
            // Only rows that are shown and hold a symbol count, so rows that are not in use are
            // left out.
            return Workspace.Library.GetAll<SymbolListViewItem>(i => i.gameObject.activeInHierarchy && i.Data != null).ToArray();
        }

        [Fact]
        public void TheButtonAndTheDialogMakeTheSelectionASymbolThatTheLibraryLists()
        {
            var rectangle = AddRectangle();

            var symbol = CreateSymbol("Button");

            // The rectangle is replaced by the symbol's item, which is the only layer left.
            Assert.True(Layers.SequenceEqual(new ItemBase[] { symbol }));
            Assert.Equal("Button", symbol.SymbolData.Name);
            Assert.Equal(new[] { "Button" }, LibraryRows().Select(r => r.Text.text));
        }

        [Fact]
        public void TheHotkeyOpensTheDialogAndEnterCreates()
        {
            AddRectangle();

            Press(ControlsConstants.CreateSymbol);
            Workspace.Dialogs.CreateSymbol.Get<InputField>().text = "Card";
            // YesKey confirms the dialog just as its create button does.
            Press(new KeyCombination(ControlsConstants.YesKey));

            Assert.Equal("Card", ((SymbolItem)Layers.Single()).SymbolData.Name);
        }

        [Fact]
        public void ADoubleClickInTheLibraryEntersTheSymbolAndTheDocumentPathLeavesIt()
        {
            AddRectangle();
            CreateSymbol("Button");

            // The double click on the row's icon enters the symbol, making the current document
            // the symbol's.
            Click(At(LibraryRows().Single().Icon), clicks: 2);
            Assert.Equal("Button", Workspace.Current.Data.Name);
            // Path part 0 is the document, so clicking it goes back to the root.
            Click(At(Workspace.SymbolsContoller.Path.GetPathPart(0)));

            Assert.Equal(Workspace.Root, Workspace.Current);
        }

        [Fact]
        public void ASymbolEnteredFromTheLibraryShowsItsPathAndUndoLeavesIt()
        {
            AddRectangle();
            CreateSymbol("Button");

            Click(At(LibraryRows().Single().Icon), clicks: 2);
            var path = Workspace.SymbolsContoller.Path;
            // The path shows the document's name, then the symbol's.
            Assert.Equal(new[] { path.DocumentName, "Button" }, path.GetComponentsInChildren<Text>().Select(t => t.text));
            Press(ControlsConstants.Undo);

            Assert.Equal(Workspace.Root, Workspace.Current);
        }

        [Fact]
        public void TheBreakHotkeyPutsAGroupOfTheSymbolsContentInItsPlace()
        {
            var rectangle = AddRectangle();
            CreateSymbol("Button");

            Press(ControlsConstants.BreakSymbol);

            // Breaking gives a Rectangle that serves as the group. It is named after the symbol,
            // holds the original rectangle and keeps its size.
            var group = Assert.IsType<Rectangle>(Layers.Single());
            Assert.Equal("Button", group.ItemName);
            Assert.Equal(rectangle.ItemName, group.Node.Children.Single().Item.ItemName);
            Assert.Equal(rectangle.SizeAbs, group.SizeAbs);
        }

        // The library row's context menu entry, pressed at the row's right end, beside its name.
        private void RowMenu(SymbolListViewItem row, string entry)
        {
            ContextMenu(row, new Vector2(90, 0), entry);
        }

        [Fact]
        public void TheLibrarysMenuRenamesDuplicatesAndDeletesASymbol()
        {
            AddRectangle();
            var symbol = CreateSymbol("Button");

            var row = LibraryRows().Single();
            RowMenu(row, Messages.ContextMenu.Rename);
            var name = row.Get<InputField>();
            Assert.True(name.isFocused);
            name.text = "Card";
            // A press elsewhere, beside the artboard, ends the edit.
            Click(At(Workspace.SelectedArtboard) - new Vector2(200, 0));
            Assert.Equal("Card", symbol.SymbolData.Name);

            RowMenu(row, Messages.ContextMenu.Duplicate);
            // Duplicate opens the create dialog, where the copy gets its name.
            Workspace.Dialogs.CreateSymbol.Get<InputField>().text = "Tile";
            Click(At(Workspace.Dialogs.CreateSymbol.CreateButton));
            Assert.Equal(new[] { "Card", "Tile" }, LibraryRows().Select(r => r.Text.text));

            // Deleting the symbol also removes its item from the artboard.
            RowMenu(row, Messages.ContextMenu.Delete);
            Assert.Equal(new[] { "Tile" }, LibraryRows().Select(r => r.Text.text));
            Assert.Empty(Layers);
            Press(ControlsConstants.Undo);
            // Undo brings the symbol back to the library, which is sorted here because its row
            // order after undo is not checked, and brings its item back to the artboard.
            Assert.Equal(new[] { "Card", "Tile" }, LibraryRows().Select(r => r.Text.text).OrderBy(n => n));
            Assert.Equal("Card", ((SymbolItem)Layers.Single()).SymbolData.Name);
        }
    }
}
