/*
 * Tests for the assets panel that import images through the File menu, then drag, delete or
 * replace them and check the artboard and panel contents, including undo and redo. Imports go
 * through ImportImage, which preloads the file dialog's test result before clicking the menu item.
 * Image paths come from the Test/Images folder under the streaming assets path.
 */
using System.IO;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.UnityTestTools.Mokus;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Externals.Telriren.UnityUtils.Utils.FileSystem;
using UnityEngine;

namespace Assets.Brabedex.Testing {
    public class AssetsTest : BrabedexTest {
        /// <summary>
        /// Fetched in Setup before the base setup runs, and shared by all test methods.
        /// </summary>
        private AssetsView _assets;
        
        readonly string _file1Name = "1.jpg";
        readonly string _file2Name = "2.jpg";

        #region Test methods

        public override Task Setup(System.Reflection.MethodInfo testMethod) {
            _assets = Get<AssetsView>(true);
            return base.Setup(testMethod);
        }

        [TestMethod]
        public async Task DragAndDropAsset() {
            // An imported image is expected to become the artboard's first child. Deleting that
            // child leaves the asset in the library, so dragging the asset back onto the artboard
            // should recreate a rectangle that holds the media file.
            await ImportImageFromTestPath(_file1Name);
            var artItem = SelectedArtboard.GetChild(0);
            await SelectItem(artItem);
            await PressDelete();
            await HierarchyAndLibrary.ResourcesToggle.SimulateAreaClick();

            await _assets.SimulateAreaClick();
            await _assets.GetComponentInChildren<AssetsViewComponent>().SimulateDrag(SelectedArtboard);
            var rectangle = (Brabedex.Scripts.WorkspaceItems.Rectangle)SelectedArtboard.GetChild(0);
            AssertNotNull(rectangle, "Should have the item");
            AssertNotNull(rectangle.MediaFile, "Item should have media");
        }

        [TestMethod]
        public async Task DeleteAsset() {
            await ImportImageFromTestPath(_file1Name);
            await HierarchyAndLibrary.ResourcesToggle.SimulateAreaClick();
            await _assets.SimulateAreaClick();
            var assetItem = _assets.GetComponentInChildren<AssetsViewComponent>();
            AssertNotNull(assetItem, "Asset should be in panel");
            // A single import adds both a panel entry and an artboard item. Deleting the asset is
            // expected to remove both, and undo to restore both.
            AssertEquals(SelectedArtboard.ChildrenCount, 1, "Item should be added");
            await assetItem.SimulateAreaClick();
            await PressDelete();
            await TestBehaviour.Wait();
            assetItem = _assets.GetComponentInChildren<AssetsViewComponent>();
            AssertNull(assetItem, "Asset should be deleted");
            AssertEquals(SelectedArtboard.ChildrenCount, 0, "Item should be deleted");
            await Undo();
            assetItem = _assets.GetComponentInChildren<AssetsViewComponent>();
            AssertNotNull(assetItem, "Asset should revert to panel");
            AssertEquals(SelectedArtboard.ChildrenCount, 1, "Item should be reverted");
        }

        [TestMethod]
        public async Task ReplaceAsset() {
            var file1 = GetTestPath(_file1Name);
            var file = await ImportImage(file1);
            // Keeps the resource found for the imported path, so the later size checks read
            // whatever file that same resource points to.
            var asset = Workspace.MediaManager.GetResourceByFile(file.FullName);
            var file1Size = file.Length;
            var file2 = GetTestPath(_file2Name);
            var file2Size = new FileInfo(file2).Length;
            var tempPath = GetTestPath("temp.jpg");

            // Moves 1.jpg aside, puts 2.jpg at 1.jpg's path, and imports that path again. Because
            // both images now share one name, file size tells them apart across replace, undo and
            // redo. The blocks are nested, so the inner MoveFile is disposed before the outer one.
            using (new MoveFile(file1, tempPath, true)) {
                using (new MoveFile(file2, file1, true)) {
                    await ImportImage(file1);

                    AssertEquals(GetFileSize(asset), file2Size, "Asset should be 2.jpg");

                    await Undo();

                    AssertEquals(GetFileSize(asset), file1Size, "Asset should be 1.jpg");
                    
                    await Redo();

                    AssertEquals(GetFileSize(asset), file2Size, "Asset should revert to 2.jpg");
                }
            }
            
        }

        private long GetFileSize(Brabedex.Scripts.Media.MediaResource asset) {
            // Reads the current length on disk at the resource path, not a cached value.
            return new FileInfo(asset.ResourcePath).Length;
        }

        #endregion

        private Task<FileInfo> ImportImageFromTestPath(string fileName) {
            var path = GetTestPath(fileName);
            return ImportImage(path);
        }

        private async Task<FileInfo> ImportImage(string path) {
            // Must be set before the menu click, so the import dialog returns this single path
            // instead of prompting.
            BrabedexFileDialog.MultipleFilesTestResult = new[] {
                path
            };
            await ClickFileMenu(Messages.FileMenu.ImportAssets);
            return new FileInfo(path);
        }

        private static string GetTestPath(string fileName) {
            return Path.Combine(Application.streamingAssetsPath, "Test/Images/" + fileName);
        }
    }
}
