/*
 * These tests cover importing from Sketch. One loads a saved project from streaming assets and
 * checks that an imported item keeps its SketchId. The other syncs with two test folders in turn
 * and checks artboard counts and item names across undo and redo. SyncWithSketch is the shared
 * helper that opens the dialog, points the import folder at a test folder and triggers the sync.
 */
using Assets.UnityTestTools.Mokus;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Assets.Brabedex.Testing
{
    public class SketchTest : BrabedexTest
    {
        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task SketchId()
        {
            await LoadFromStreamingAssets("SketchItem");
            var rec = SelectedArtboard.GetByName("Rectangle");

            AssertNotNull(rec.SketchId, "SketchId should be present");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task BasicImport()
        {
            await SyncWithSketch("1");
            AssertNotNull(SelectedArtboard.GetByName("Rectangle"), "Rectangle Should exist");
            AssertEquals(Workspace.Current.ArtboardsCount, 1, "Should be one artboard");

            // Undo after the first sync must still leave one artboard, and Redo must bring back
            // the named rectangle.
            await Undo();
            AssertEquals(Workspace.Current.ArtboardsCount, 1, "Should be one artboard");
            await Redo();
            AssertNotNull(SelectedArtboard.GetByName("Rectangle"), "Should exist");
            AssertEquals(Workspace.Current.ArtboardsCount, 1, "Should be one artboard");
            // Syncing with the second folder must keep Rectangle and add Rectangle 2.
            await SyncWithSketch("2");

            AssertNotNull(SelectedArtboard.GetByName("Rectangle"), "Should exist");
            AssertNotNull(SelectedArtboard.GetByName("Rectangle 2"), "Should exist");
        }

        private async Task SyncWithSketch(string fileName)
        {
            Workspace.TopPanel.SyncWithSketch();
            await TestBehaviour.WaitLonger();

            // The folder is assigned after the dialog opens and before its sync button is clicked.
            // For example, fileName "2" gives streamingAssetsPath combined with Test/Sketch/2.
            DebugConstants.SketchImportFolder =
                Path.Combine(Application.streamingAssetsPath, "Test/Sketch/" + fileName);
            await Workspace.Dialogs.ImportFromSketch.SyncButton.SimulateAreaClick();
            await TestBehaviour.Wait(3);
        }
    }
}
