/*
 * Provides shared setup for tests of artboard transitions. CreateRectangleTransition builds a
 * source artboard with one rectangle and duplicates it into an artboard named "Artboard1". It then
 * drags the copied rectangle and links the two artboards with a transition of the given action
 * type. The result is returned as RectangleTransitionData, whose constructor creates a
 * TransitionAwaiter on the target artboard. That awaiter is listening from the moment the data
 * exists, so a later call to CheckTransitionExecuted can wait for the preview to finish the
 * transition.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Testing.Util;
using Assets.Telriren.UnityUtils.Threading;
using Assets.UnityTestTools.Mokus;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using PropertyTransitionView = Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView.PropertyTransitionView;

namespace Assets.Brabedex.Testing
{
    public class TransitionTestBase : BrabedexTest
    {
        /// <summary>
        /// Finds the transition list view whose data names the given property, matching on the
        /// enum's string form.
        /// </summary>
        protected PropertyTransitionView GetEasingHandle(ItemProperty property)
        {
            return Get<PropertyTransitionView>(v => v.Data.PropertyName == property.ToString());
        }
        
        protected async Task<RectangleTransitionData> CreateRectangleTransition(ActionType type, float offsetX = 100, float offsetY = 0)
        {
            await MoveWorkspace(-200, 0);
            var artboard = SelectedArtboard;
            var rectangle = await CreateRectangleDefault();
            // Reselects the source artboard before Duplicate runs. The copy is afterwards fetched
            // by the name "Artboard1", so duplication must produce that name.
            await SelectArtboard(artboard);
            await Duplicate();
            await ClearSelection();

            var artboard1 = GetArtboard("Artboard1");
            // Drags the copied rectangle by the offsets (100, 0 by default) so the target artboard
            // differs from the source and the transition has a change to play.
            await artboard1.GetCorrespondingItem(rectangle).SimulateDrag(offsetX, offsetY);

            var transition = await CreateTransition(rectangle, artboard1, type);
            // Clicks the source artboard after the transition is set up, leaving it as the
            // starting state.
            await artboard.SimulateAreaClick();
            
            return new RectangleTransitionData(this, artboard, artboard1, rectangle, transition);
        }
        
        protected class RectangleTransitionData
        {
            private readonly BrabedexTest _test;
            public readonly Artboard Artboard;
            public readonly Artboard Artboard1;
            public readonly Rectangle Rectangle;
            public readonly ArtboardTransition Transition;
            public readonly Rectangle Artboard1Rectangle;
            /// <summary>
            /// Created in the constructor, so its event subscription and its timeout both start
            /// when this object is built.
            /// </summary>
            public readonly TransitionAwaiter Checker;
            private readonly Scripts.UI.Workspace _workspace;

            public RectangleTransitionData(BrabedexTest test, Artboard artboard, Artboard artboard1, Rectangle rectangle, ArtboardTransition transition)
            {
                _test = test;
                Artboard = artboard;
                Artboard1 = artboard1;
                Rectangle = rectangle;
                Transition = transition;
                // The rectangle's counterpart on the target artboard, found by correspondence with
                // the source rectangle.
                Artboard1Rectangle = (Rectangle) artboard1.GetCorrespondingItem(Rectangle);
                Checker = new TransitionAwaiter(test, artboard1);
                _workspace = (Scripts.UI.Workspace) artboard.Workspace;
            }

            /// <summary>
            /// Returns at once if Artboard1 is already selected, without awaiting the checker.
            /// Otherwise it waits for the awaiter, whose task fails with a timeout if no transition
            /// end arrives. It then asserts that the selection moved to Artboard1.
            /// </summary>
            public async Task CheckTransitionExecuted()
            {
                if (_workspace.SelectedArtboard != Artboard1)
                {
                    await Checker.CompletionTask;
                    _test.AssertEquals(_workspace.SelectedArtboard, Artboard1, "Transition should be executed");
                }
            }

            public Rectangle PreviewRectangle
            {
                get
                {
                    // Looks up the rectangle's counterpart on whatever artboard the preview shows
                    // at the moment of reading, so repeated reads can differ while the preview
                    // plays.
                    return (Rectangle) _test.Workspace.Preview.Artboard.GetCorrespondingItem(Rectangle);
                }
            }
        }
    }
}
