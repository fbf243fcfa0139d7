/*
 * Checks that the top panel's buttons, the text hotkey and the context menu each add a new
 * artboard or item. It also checks where each one lands: the artboard goes last in the root and is
 * selected, and the rectangle or text is the selected artboard's only child.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Items
{
    public class CreateItemsTests : ItemsHost
    {
        [Fact]
        public void TheArtboardButtonAddsAnArtboard()
        {
            ClickTopPanel("ArtboardButton");

            Assert.Equal(2, Workspace.Current.ArtboardsCount);
            // A new artboard is appended at the end of the root and becomes the selected one.
            Assert.Equal(Workspace.Current.Root.Last(), Workspace.SelectedArtboard);
        }

        [Fact]
        public void TheRectangleButtonShowsItsCursorAndAClickOnTheArtboardAddsARectangle()
        {
            ClickTopPanel("RectangleButton");
            // The rectangle tool shows its cursor until the click on the artboard places a
            // rectangle. A null texture afterwards means the default cursor is back.
            Assert.Equal("CreateRectangleCursor", Cursor.CurrentTexture?.name);
            Run(Workspace.SelectedArtboard.SimulateAreaClick());

            Assert.Null(Cursor.CurrentTexture);

            Assert.IsType<Rectangle>(Workspace.SelectedArtboard.Node.Children.Single().Item);
        }

        [Fact]
        public void TheTextHotkeyAddsAText()
        {
            Press(new KeyCombination(ControlsConstants.CreateText));

            Assert.IsType<TextItem>(Workspace.SelectedArtboard.Node.Children.Single().Item);
        }

        [Fact]
        public void InsertHereInTheContextMenuAddsARectangleWhereTheMenuOpened()
        {
            Run(new TestClicker { Button = MouseButton.Right, Offset = new Vector2(30, 20) }.SimulateClick(Workspace.SelectedArtboard));
            // The pointer's position in the artboard is read right after the right click, to
            // compare with where the rectangle lands.
            var position = Workspace.SelectedArtboard.RectTransform.GetLocalMousePosition();
            Assert.True(Workspace.ContextMenu.IsVisible);
            // Hovering Insert opens its entries. The isActiveAndEnabled filter then picks the
            // Rectangle entry that is shown.
            MoveOver(At(Workspace.ContextMenu.Get<ContextMenuItem>(c => c.Data?.Name == Messages.ContextMenu.Insert)));
            Click(At(Workspace.ContextMenu.Get<ContextMenuItem>(c => c.isActiveAndEnabled && c.Data?.Name == Messages.ContextMenu.Rectangle)));

            var rectangle = Assert.IsType<Rectangle>(Workspace.SelectedArtboard.Node.Children.Single().Item);
            // The rectangle must lie within 5 units of the menu's point. The message prints both
            // positions if it does not.
            Assert.True((rectangle.PositionInArtboard - position).magnitude < 5, rectangle.PositionInArtboard + " " + position);
        }
    }
}
