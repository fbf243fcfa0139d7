/*
 * Checks undo after two kinds of edit, using the workspace's CommandStep counter and the
 * artboard's children. One test deletes five rectangles at once and restores them. The other
 * undoes a rectangle creation after the preview has been made full screen and then closed.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.UnityTestTools.Mokus;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class UndoRedoTest : BrabedexTest
    {
        [TestMethod]
        public async Task TestDeleteItems()
        {
            for (var i = 0; i < 5; i++)
            {
                await CreateRectangleWithAltClick();
            }

            // Selects every item on the artboard so that a single Delete key press removes all
            // five, and a single Undo must bring all five back.
            await MultiselectArtboardContent(SelectedArtboard);
            await PressKey(KeyCode.Delete);
            
            AssertTrue(SelectedArtboard.Node.Children.IsEmpty(), "Children should be deleted");
            
            await Undo();
            
            AssertEquals(SelectedArtboard.Node.Children.Count, 5, "Children should be renewed");
        }

        [TestMethod]
        public async Task UndoWithClosedPreview()
        {
            await CreateRectangleWithAltClick();
            // CommandStep counts executed commands. Creating one rectangle from a fresh start
            // takes it from 0 to 1, and the undo at the end must take it back to 0.
            AssertEquals(Workspace.CommandStep, 1, "Command should execute");
            await Workspace.Preview.Header.FullScreenButton.SimulateAreaClick();
            await TestBehaviour.WaitSecond();
            await Workspace.Preview.CloseButton.SimulateAreaClick();
            await TestBehaviour.WaitSecond();
            await Undo();
            AssertEquals(Workspace.CommandStep, 0, "Undo should execute");
        }
    }
}
