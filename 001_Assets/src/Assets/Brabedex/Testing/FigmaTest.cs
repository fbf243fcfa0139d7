/*
 * Imports a Figma file through the File menu dialog and checks that the item named "Mask" comes in
 * as a masking rectangle. The URL is typed into the dialog's field and the test waits for the
 * dialog's close event before inspecting the selected artboard.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;

namespace Assets.Brabedex.Testing
{
    public class FigmaTest : BrabedexTest
    {
        private const string URL = "https://www.figma.com/file/FIGMA_FILE_KEY/Figma-Import-Test?node-id=0%3A1";

        [TestMethod]
        public async Task FileWithMask()
        {
            await ClickFileMenu(Messages.FileMenu.ImportFromFigma);
            var view = Workspace.Dialogs.ImportFromFigma.ImportView;
            view.FileUrlInputField.text = URL;
            await view.ImportButton.SimulateAreaClick();
            // The dialog's close event marks the end of the import, and the extra wait follows
            // before the artboard is read.
            await Workspace.Dialogs.ImportFromFigma.CloseEvent.Await();
            await TestBehaviour.Wait();
            Rectangle mask = SelectedArtboard.GetByName("Mask") as Rectangle;
            // The imported mask must keep its 6 child items.
            AssertEquals(mask.ChildrenCount, 6, "Should have 6 children");
            AssertTrue(mask.MaskChildren, "Should be mask");
        }
    }
}
