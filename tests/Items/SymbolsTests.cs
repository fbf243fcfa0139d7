using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Items
{
    public class SymbolsTests : ItemsHost
    {
        // The selection made a symbol through the top panel's button and the dialog's name.
        private SymbolItem CreateSymbol(string name)
        {
            Click("CreateSymbolButton");
            var dialog = Workspace.Dialogs.CreateSymbol;
            Assert.True(dialog.IsVisible);
            dialog.Get<UnityEngine.UI.InputField>().text = name;
            Run(dialog.CreateButton.SimulateAreaClick());
            return (SymbolItem)Selected.Single();
        }

        private SymbolListViewItem[] LibraryRows()
        {
            Run(Object.FindObjectOfType<HierarchyAndLibrary>().LibraryToggle.SimulateAreaClick());
            return Workspace.Library.GetAll<SymbolListViewItem>(i => i.gameObject.activeInHierarchy && i.Data != null).ToArray();
        }

        [Fact]
        public void TheButtonAndTheDialogMakeTheSelectionASymbolThatTheLibraryLists()
        {
            var rectangle = AddRectangle();

            var symbol = CreateSymbol("Button");

            Assert.True(Layers.SequenceEqual(new ItemBase[] { symbol }));
            Assert.Equal("Button", symbol.SymbolData.Name);
            Assert.Equal(new[] { "Button" }, LibraryRows().Select(r => r.Text.text));
        }

        [Fact]
        public void TheHotkeyOpensTheDialogAndEnterCreates()
        {
            AddRectangle();

            Press(ControlsConstants.CreateSymbol);
            Workspace.Dialogs.CreateSymbol.Get<UnityEngine.UI.InputField>().text = "Card";
            Press(new KeyCombination(ControlsConstants.YesKey));

            Assert.Equal("Card", ((SymbolItem)Layers.Single()).SymbolData.Name);
        }

        [Fact]
        public void ADoubleClickInTheLibraryEntersTheSymbolAndTheDocumentPathLeavesIt()
        {
            AddRectangle();
            CreateSymbol("Button");

            Run(LibraryRows().Single().Icon.SimulateAreaDoubleClick());
            Assert.Equal("Button", Workspace.Current.Data.Name);
            Run(Workspace.SymbolsContoller.Path.GetPathPart(0).SimulateAreaClick());

            Assert.Equal(Workspace.Root, Workspace.Current);
        }

        [Fact]
        public void TheBreakHotkeyPutsAGroupOfTheSymbolsContentInItsPlace()
        {
            var rectangle = AddRectangle();
            CreateSymbol("Button");

            Press(ControlsConstants.BreakSymbol);

            var group = Assert.IsType<Rectangle>(Layers.Single());
            Assert.Equal("Button", group.ItemName);
            Assert.Equal(rectangle.ItemName, group.Node.Children.Single().Item.ItemName);
            Assert.Equal(rectangle.SizeAbs, group.SizeAbs);
        }
    }
}
