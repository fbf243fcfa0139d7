/*
 * Creates a default rectangle so the document has changes, then chooses Exit from the File menu.
 * It expects the save-changes dialog and hovers over and clicks its Cancel button.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Texts;
using Assets.UnityTestTools.Mokus;

using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class ApplicationTest : BrabedexTest
    {
        [TestMethod]
        public async Task CloseChangedApplication()
        {
            // The assertion stops the test when it runs inside the editor.
            AssertFalse(Application.isEditor, "Test should not be ran in editor");
            await CreateRectangleDefault();
            await ClickFileMenu(Messages.FileMenu.Exit);
            await TestBehaviour.Wait();
            await Workspace.Dialogs.SaveChanges.CancelButton.MoveMouseToCenter();
            await Workspace.Dialogs.SaveChanges.CancelButton.SimulateAreaClick();
        }
    }
}
