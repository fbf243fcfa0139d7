/*
 * Checks grouping, layer order, deletion, hiding and locking through hotkeys, top panel buttons
 * and the rows of the layers panel. Layer order is read through Index, where 0 is the bottom of
 * the artboard, and a layer is selected by clicking the row that Layer finds for it.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Items
{
    public class LayersTests : ItemsHost
    {
        [Fact]
        public void GroupAndUngroupHotkeys()
        {
            var first = AddRectangle();
            var second = AddRectangle();
            Workspace.Selection.SelectAll();

            Press(ControlsConstants.Group);

            var group = Selected.Single();
            // The group becomes the selection and keeps the rectangles in their order.
            Assert.True(group.Node.Children.Select(n => n.Item).SequenceEqual(new ItemBase[] { first, second }));
            // Ungrouping puts the children back on the artboard in the same order.
            Press(ControlsConstants.Unroup);
            Assert.True(Workspace.SelectedArtboard.Node.Children.Select(n => n.Item).SequenceEqual(new ItemBase[] { first, second }));
        }

        [Fact]
        public void UpAndDownButtonsMoveTheSelectedLayerAndAltToTheEnd()
        {
            var bottom = AddRectangle();
            AddRectangle();
            AddRectangle();
            // Clicking the bottom layer's row selects it. With three layers its index runs from 0
            // to 2.
            Click(At(Layer(bottom)));

            ClickTopPanel("UpButton");
            Assert.Equal(1, bottom.Index);
            ClickTopPanel("DownButton");
            Assert.Equal(0, bottom.Index);
            // With Alt held, Up moves the layer straight to the top, index 2, rather than one
            // step.
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                ClickTopPanel("UpButton");
            }
            Assert.Equal(2, bottom.Index);
        }

        [Fact]
        public void LayerHotkeysMoveTheSelectedLayer()
        {
            var bottom = AddRectangle();
            AddRectangle();
            AddRectangle();
            Click(At(Layer(bottom)));

            Press(ControlsConstants.LayerUp);
            Assert.Equal(1, bottom.Index);
            // LayerUpToEnd moves from 1 to the top, 2, in one press.
            Press(ControlsConstants.LayerUpToEnd);
            Assert.Equal(2, bottom.Index);
        }

        [Fact]
        public void DeleteKeyDeletesTheSelection()
        {
            AddRectangle();

            // The first of DeleteKeys alone removes the rectangle just added, leaving the artboard
            // empty.
            Press(new Assets.Telriren.UnityUtils.InputProcessing.KeyCombination(ControlsConstants.DeleteKeys.First()));

            Assert.Equal(0, Workspace.SelectedArtboard.ChildrenCount);
        }

        [Fact]
        public void TheLayerRowsTogglesHideAndLock()
        {
            var rectangle = AddRectangle();
            var row = Layer(rectangle);
            Run(row.MoveMouseToCenter());

            Click(At(row.HiddenToggle.Toggle));
            Click(At(row.LockToggle.Toggle));

            Assert.True(rectangle.IsHidden);
            // Hiding also deactivates the item's game object, not only its flag.
            Assert.False(rectangle.gameObject.activeSelf);
            Assert.True(rectangle.IsLocked);
        }

        // The layers tree is rebuilt shorter than before; rows that it leaves unused hold their old items.
        [Fact]
        public void TheLayersPanelSelectsOneLayerAfterAGroupIsUndone()
        {
            AddRectangle();
            var second = AddRectangle();
            Workspace.Selection.SelectAll();
            Press(ControlsConstants.Group);
            // After the undo the panel holds two rows again, and a click on the second one's row
            // must select that rectangle alone.
            Press(ControlsConstants.Undo);

            Click(At(Layer(second)));

            Assert.True(Selected.SequenceEqual(new ItemBase[] { second }));
        }
    }
}
