/*
 * Drives transitions between artboards through the actions control. Tests drag its icon or one of
 * its action toggles onto a second artboard, select the transition view this shows, and delete it
 * by key or through its popup, with undo. The constructor builds the starting state: a rectangle
 * on the first artboard, a second artboard, and the rectangle selected again. Selecting it again
 * is needed because adding the artboard makes the new artboard the selected one.
 */
using System.Linq;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Interactions
{
    /// <summary>
    /// A selected rectangle on the first artboard, and a second artboard beside it where its actions lead.
    /// </summary>
    public class TransitionsTests : InteractionsHost
    {
        private readonly Artboard _second;
        private readonly Rectangle _rectangle;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from this state.
        /// </summary>
        public TransitionsTests()
        {
            _rectangle = AddRectangle();
            ClickTopPanel("ArtboardButton");
            _second = Workspace.SelectedArtboard;
            Select(_rectangle);
        }

        /// <summary>
        /// Transition views shown under the workspace, counted by the tests to see what the model
        /// holds.
        /// </summary>
        private ArtboardTransitionView[] ShownTransitions => Workspace.Transitions.GetComponentsInChildren<ArtboardTransitionView>();

        [Fact]
        public void DraggingTheActionsIconToAnotherArtboardAddsAClickTransitionThere()
        {
            var dragger = new TestDragger(Actions.ActionsIcon);
            Run(dragger.StartDrag());
            Run(dragger.DragTo(_second));
            // The target frame on the artboard shows while the drag is over it, and hides once the
            // drag ends.
            var targetFrame = _second.transform.Find("TargetSelection").gameObject;
            Assert.True(targetFrame.activeSelf);
            Run(dragger.EndDrag());

            Assert.False(targetFrame.activeSelf);

            // A plain drag of the icon makes a Click action on the rectangle, aimed at the second
            // artboard.
            var action = (ToArtboardItemAction)_rectangle.Actions.Single();
            Assert.Equal(ActionType.Click, action.ActionId.Type);
            Assert.Equal(_second, action.Target);
            // The single view shown must belong to the new action's transition.
            Assert.Equal(action.GetTransition(), ShownTransitions.Single().Transition);
        }

        [Fact]
        public void AnAutoActionIsTheArtboards()
        {
            // An Auto action dropped on the second artboard lands on the rectangle's artboard, not
            // on the rectangle.
            DragAction(new ActionId(ActionType.Auto), _second);

            Assert.Empty(_rectangle.Actions);
            Assert.Equal(ActionType.Auto, _rectangle.ParentArtboard.Actions.Single().ActionId.Type);
        }

        [Fact]
        public void ASelectedTransitionIsDeletedAndComesBackOnUndo()
        {
            Run(Actions.ActionsIcon.gameObject.SimulateDrag(_second.gameObject));
            var view = ShownTransitions.Single();

            Run(view.SimulateAreaClick());
            Assert.True(view.IsSelected);
            // Delete removes the selected transition together with the action behind it.
            Press(KeyCode.Delete);

            Assert.Empty(_rectangle.Actions);
            Assert.Empty(ShownTransitions);
            // Ctrl+Z restores both the action and its view.
            Press(KeyCode.LeftControl, KeyCode.Z);
            Assert.Single(_rectangle.Actions);
            Assert.Single(ShownTransitions);
        }

        [Fact]
        public void TheActionsOfATransitionAreListedInItsPopupWhereOneIsDeleted()
        {
            DragAction(new ActionId(ActionType.Click), _second);
            DragAction(new ActionId(ActionType.HoverIn), _second);
            var view = ShownTransitions.Single();

            Run(view.SimulateAreaClick());
            var popup = Workspace.Popups.TransitionActions;
            Assert.True(popup.IsVisible);
            var items = popup.GetComponentsInChildren<PopupActionItem>();
            // The rows read item name and action type, in the order the actions were added. The
            // first row's button deletes the Click action.
            Assert.Equal(new[] { "Rectangle:Click", "Rectangle:HoverIn" }, items.Select(i => i.Get<Text>(t => t.name == "Text").text));
            Click(At(items[0].Get<Button>()));

            Assert.Equal(ActionType.HoverIn, _rectangle.Actions.Single().ActionId.Type);
            Assert.Equal("Rectangle:HoverIn", popup.GetComponentsInChildren<PopupActionItem>().Single().Get<Text>(t => t.name == "Text").text);
            // Assert.Same checks that the view stays the same object after one of its two actions
            // is removed.
            Assert.Same(view, ShownTransitions.Single());
        }
    }
}
