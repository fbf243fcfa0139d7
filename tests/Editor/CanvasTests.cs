using System.Linq;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.Transformations;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Editor
{
    public class CanvasTests : CanvasHost
    {
        [Fact]
        public void ClickSelectsAnItemAndDragMovesIt()
        {
            var rectangle = AddRectangle();
            Click(At(Workspace.SelectedArtboard) - new Vector2(200, 0));
            Assert.False(rectangle.Selectable.IsSelected);

            Click(At(rectangle));
            Assert.True(rectangle.Selectable.IsSelected);
            var start = rectangle.PositionInArtboard;
            Drag(At(rectangle), new Vector2(30, -20));

            Assert.Equal(start + new Vector2(30, -20), rectangle.PositionInArtboard);
        }

        [Fact]
        public void HandleOfASelectedItemResizesIt()
        {
            var rectangle = AddRectangle();
            var start = rectangle.PositionInArtboard;
            Step();
            Drag(At(Workspace.SizingElements.Get<TransformationPoint>(p => p.name == "RightBottom")), new Vector2(40, -30));

            Assert.Equal(new Vector2(140, 130), rectangle.RectTransform.rect.size);
            Assert.Equal(start, rectangle.PositionInArtboard);
        }

        [Fact]
        public void ArrowKeysMoveTheSelectedItemByTenWithShift()
        {
            var rectangle = AddRectangle();
            var start = rectangle.PositionInArtboard;
            Press(KeyCode.RightArrow);
            Press(KeyCode.LeftShift, KeyCode.DownArrow);

            Assert.Equal(start + new Vector2(1, -10), rectangle.PositionInArtboard);
        }

        [Fact]
        public void SymbolInstanceMenuEditsTheSymbol()
        {
            AddRectangle();
            ClickTopPanel("CreateSymbolButton");
            var dialog = Object.FindObjectOfType<CreateSymbolDialog>();
            dialog.SetSymbolName("Card");
            Run(dialog.CreateButton.SimulateAreaClick());
            var instance = (SymbolItem)Workspace.SelectedArtboard.EnumerateChildren().Single();

            Click(At(instance), MouseButton.Right);
            ClickMenu(Messages.ContextMenu.EditSymbol);

            Assert.Equal("Card", Workspace.Current.Name);
        }
    }
}
