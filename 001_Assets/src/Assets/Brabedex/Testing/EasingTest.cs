/*
 * Checks that editing a property's easing on an artboard transition changes how its preview plays,
 * and that a chosen preset survives undo and redo. Both tests build a click transition for a
 * rectangle with CreateRectangleTransition and click its view to open it. They then work through
 * the easing handle of one property: XAfterY drags the Y handle and samples the preview halfway
 * through, while SelectEaseOut picks a preset in the easing popup and closes it by clicking
 * outside.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Testing.Util;
using Assets.UnityTestTools.Mokus;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class EasingTest : TransitionTestBase
    {
        [TestMethod]
        public async Task XAfterY()
        {
            // The same offset is used for both axes, so the target is the start position plus
            // (100, 100).
            int offset = 100;
            RectangleTransitionData data = await CreateRectangleTransition(ActionType.Click, offset, offset);
            ArtboardTransition transition = data.Transition;
            Artboard artboard = this.SelectedArtboard;
            Rectangle rectangle = data.Rectangle;
            await transition.View.SimulateAreaClick();
            // The assertions below expect that after this drag, Y has not moved halfway through
            // the preview while X has already reached its target.
            await GetEasingHandle(ItemProperty.Y).Handle.SimulateDrag(300, 0);
            await SelectArtboard(artboard);
            // Positions are read from the original rectangle after returning to its artboard, not
            // from the preview.
            Vector2 initialPosition = rectangle.LocalPosition;
            Vector2 targetPosition = initialPosition + new Vector2(offset, offset);
            var preview = GetPreviewItem(rectangle) as Rectangle;
            await preview.SimulateAreaClick();
            await TestBehaviour.WaitHalfSecond();
            // The preview item is looked up again after the wait instead of reusing the one that
            // was clicked.
            preview = GetPreviewItem(rectangle) as Rectangle;
            // A tolerance of 3 units is allowed on both axes.
            AssertFuzzyEquals(preview.Y, initialPosition.y, 3, "Y should not change");
            AssertFuzzyEquals(preview.X, targetPosition.x, 3, "X should change");
            // The test ends only once the transition toward data.Artboard1 completes.
            TransitionAwaiter awaiter = new TransitionAwaiter(this, data.Artboard1, 5);
            await awaiter.CompletionTask;
        }
        
        [TestMethod]
        public async Task SelectEaseOut()
        {
            Artboard artboard = SelectedArtboard;
            RectangleTransitionData data = await CreateRectangleTransition(ActionType.Click, 100, 0);
            await data.Transition.View.SimulateAreaClick();
            await GetEasingHandle(ItemProperty.X).Handle.SimulateAreaClick();
            await Get<EasingToggle>(toggle => toggle.Preset == EasingPreset.EaseOut).SimulateAreaClick();
            await Workspace.Popups.Easing.ClickOutside();
            // The property transition is found by the item's name and the property name as a
            // string, here "X".
            var transition = data.Transition.GetPropertyTransition(data.Rectangle.ItemName, ItemProperty.X.ToString());
            AssertEquals(transition.EasingData.Preset, EasingPreset.EaseOut, "EaseOut should be selected");
            // The artboard index is stored so the undo/redo pass can be checked for leaving
            // artboard order alone.
            int artboardIndex = artboard.Index;
            await FullUndoRedo();
            AssertEquals(transition.EasingData.Preset, EasingPreset.EaseOut, "Should be changed to EaseOut");
            AssertEquals(artboard.Index, artboardIndex, "Artboard index should be the same");
        }
    }
}
