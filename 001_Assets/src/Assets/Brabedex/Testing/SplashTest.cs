/*
 * Starts from the splash screen and checks that the New File button loads a workspace holding one
 * empty artboard.
 */
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Assets.UnityTestTools.Mokus;


namespace Assets.Brabedex.Testing
{
    public class SplashTest : BrabedexSplashTest
    {
        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task NewFileTest()
        {
            // The main scene is set to load additively, so the splash scene running the test stays
            // loaded alongside the workspace scene.
            Startup.SetLoadMainSceneMode(LoadSceneMode.Additive);

            await TestBehaviour.WaitLonger();

            await Splash.FilesView.NewFileButton.SimulateAreaClick();

            await TestBehaviour.Wait(3);

            AssertNotNull(Workspace, "Workspace should be loaded");
            AssertNotNull(SelectedArtboard, "Empty Artboard should be loaded");
            AssertEquals(Workspace.Current.ArtboardsCount, 1, "Should be one artboard");
            AssertEquals(SelectedArtboard.ChildrenCount, 0, "Artboard should be empty");
        }

        /// <summary>
        /// The empty override runs none of the inherited setup, so the test starts from whatever
        /// state the splash scene provides.
        /// </summary>
        public override async Task Setup(MethodInfo testMethod)
        {
        }
    }
}
