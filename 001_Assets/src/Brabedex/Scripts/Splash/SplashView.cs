/*
 * The start screen, shown while the editor starts or loads a file.
 */
using Assets.Telriren.UnityUtils.UI;

namespace Brabedex.Scripts.Splash
{
    public class SplashView : RectTransformBehaviour
    {
        public SplashFilesView FilesView { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            FilesView = GetComponentInChildren<SplashFilesView>(true);
        }
    }
}
