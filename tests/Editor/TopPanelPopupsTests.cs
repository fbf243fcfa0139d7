/*
 * Opens each popup from its top panel button, presses a button inside it and checks
 * Application.LastOpenedURL against the expected page.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Editor
{
    /// <summary>
    /// The popups of the top panel's help and share buttons, whose buttons open pages.
    /// </summary>
    public class TopPanelPopupsTests : EditorHost
    {
        [Fact]
        public void TheHelpPopupsTutorialsButtonOpensTheTutorials()
        {
            Click(At(Workspace.TopPanel.Get<Button>(b => b.name == "HelpButton")));

            Click(At(Workspace.Popups.HelpPopup.Get<Button>(b => b.name == "TutorialsButton")));

            // The tutorials button opens exactly the URL held in BrabedexConstants.TutorialsUrl.
            Assert.Equal(BrabedexConstants.TutorialsUrl, Application.LastOpenedURL);
        }

        [Fact]
        public void TheSharePopupsAndroidButtonOpensTheStorePage()
        {
            Click(At(Workspace.TopPanel.ShareButton));

            Click(At(Workspace.Popups.Share.Get<Button>(b => b.name == "AndroidButton")));

            // Only the start of the store address is checked.
            Assert.StartsWith("https://play.google.com/", Application.LastOpenedURL);
        }
    }
}
