/*
 * The file choices of the start screen: its new file button starts a new document.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.WorkspaceParts;
using Externals.Mokus.UnityUtils.Extensions;
using UnityEngine.UI;

namespace Brabedex.Scripts.Splash
{
    public class SplashFilesView : RectTransformBehaviour
    {
        public Button NewFileButton { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            NewFileButton = this.GetComponentInChildren<Button>(nameof(NewFileButton), true);
            NewFileButton.onClick.AddListener(OnNewFileClick);
        }

        private void OnNewFileClick()
        {
            GetComponentInParent<Startup>().NewProject().LogExceptions();
        }
    }
}
