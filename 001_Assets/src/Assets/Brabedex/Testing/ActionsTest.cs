/*
 * Loads the saved "PressOnDragable" scene and clicks the preview of its "Rectangle" item. After
 * waiting, it checks that the selected artboard is still "Artboard1", so pressing a draggable item
 * must not switch artboards.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;

namespace Assets.Brabedex.Testing
{
    public class ActionsTest : BrabedexTest
    {
        [TestMethod]
        public async Task PressOnDragable()
        {
            await LoadFromStreamingAssets("PressOnDragable");
            var drag = SelectedArtboard.GetByName("Rectangle");
            await GetPreviewItem(drag).SimulateAreaClick();
            await TestBehaviour.Wait();
            AssertEquals(SelectedArtboard.ItemName, "Artboard1");
        }
    }
}
