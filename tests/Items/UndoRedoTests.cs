/*
 * Checks undo and redo through the top panel's buttons and the hotkeys, on a group, a layer move,
 * a delete and a hide, and on deleting the document's last artboard. Each test undoes its steps in
 * reverse and redoes them in order. It then checks layers, properties and which objects are back.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Items
{
    public class UndoRedoTests : ItemsHost
    {
        [Fact]
        public void TheButtonsUndoAndRedoAGroupAndALayerMove()
        {
            var first = AddRectangle();
            var second = AddRectangle();
            Workspace.Selection.SelectAll();
            Press(ControlsConstants.Group);
            var group = Layers.Single();
            Click(At(Layer(second)));
            // The second rectangle is moved below the first inside the group, giving the order
            // second, first.
            ClickTopPanel("DownButton");

            ClickTopPanel("UndoButton");
            // The first undo reverts only the move, and the second reverts the group.
            Assert.True(group.Node.Children.Select(n => n.Item).SequenceEqual(new ItemBase[] { first, second }));
            ClickTopPanel("UndoButton");
            Assert.True(Layers.SequenceEqual(new ItemBase[] { first, second }));
            ClickTopPanel("RedoButton");
            ClickTopPanel("RedoButton");
            Assert.True(group.Node.Children.Select(n => n.Item).SequenceEqual(new ItemBase[] { second, first }));
            // With both steps redone, nothing is left to redo, so the button is not interactable.
            Assert.False(Workspace.TopPanel.RedoButton.interactable);
        }

        [Fact]
        public void TheHotkeysUndoAndRedoADeleteAndAHide()
        {
            var rectangle = AddRectangle();
            Press(new KeyCombination(ControlsConstants.DeleteKeys.First()));

            Press(ControlsConstants.Undo);
            Assert.True(Layers.SequenceEqual(new ItemBase[] { rectangle }));
            // ControlsConstants.Redo holds two bindings, and each is pressed once in this test.
            Press(ControlsConstants.Redo[0]);
            Assert.Empty(Layers);
            Press(ControlsConstants.Undo);
            Run(Layer(rectangle).MoveMouseToCenter());
            // The delete is undone first, so the hide acts on the restored rectangle.
            Click(At(Layer(rectangle).HiddenToggle.Toggle));
            Press(ControlsConstants.Undo);
            Assert.False(rectangle.IsHidden);
            Press(ControlsConstants.Redo[1]);
            Assert.True(rectangle.IsHidden);
        }

        [Fact]
        public void RedoneDeleteOfTheLastArtboardBringsBackTheArtboardMadeInItsPlace()
        {
            var artboard = Workspace.SelectedArtboard;
            Click(At(artboard.Container().FocusView.ArtboardName));
            // Deleting the last artboard leaves a new artboard made in its place, which becomes
            // selected.
            Press(KeyCode.Delete);
            var made = Workspace.SelectedArtboard;
            var rectangle = AddRectangle();

            Press(ControlsConstants.Undo);
            Press(ControlsConstants.Undo);
            Press(ControlsConstants.Redo[0]);
            Press(ControlsConstants.Redo[0]);

            // After two undos and two redos, the root must hold the very artboard made after the
            // delete, not a new one, and the rectangle must be on it.
            Assert.Same(made, ((IEnumerable<Artboard>)Workspace.Current.Root).Single());
            Assert.Same(made, rectangle.ParentArtboard);
        }
    }
}
