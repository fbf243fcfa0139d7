using System.Linq;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.Transformations.Rotate;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Externals.Mokus.UnityUtils.Testing.Util;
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
        public void HandleOfASelectedItemResizesItWithTheResizeCursor()
        {
            var rectangle = AddRectangle();
            var start = rectangle.PositionInArtboard;
            Step();
            var dragger = new TestDragger(Workspace.SizingElements.Get<SizingRect>(p => p.Direction == new Vector2(1, -1)), new Vector2(40, -30));
            Run(dragger.StartDrag());
            Run(dragger.DoDrag());
            Assert.Equal("ResizeHandleIconDiagLeftWhite", Cursor.CurrentTexture?.name);
            Run(dragger.EndDrag());

            Assert.Equal(new Vector2(140, 130), rectangle.RectTransform.rect.size);
            Assert.Equal(start, rectangle.PositionInArtboard);
        }

        [Fact]
        public void RotateHandleOfASelectedItemRotatesIt()
        {
            var rectangle = AddRectangle();
            Step();
            var handle = rectangle.GetComponent<ItemEditContainer>().FocusView.Get<RotaterPoint>(r => r.Direction == Vector2.one);
            // A quarter turn around the item's pivot.
            var arm = At(handle) - (Vector2)rectangle.RectTransform.position;
            Drag(At(handle), new Vector2(-arm.y, arm.x) - arm);

            Assert.Equal(90, rectangle.Rotation, 1);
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
