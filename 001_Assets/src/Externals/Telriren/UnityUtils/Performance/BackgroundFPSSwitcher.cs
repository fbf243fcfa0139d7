using UnityEngine;

namespace Externals.Telriren.UnityUtils.Performance
{
    // Lowers the frame rate while the application is in the background (paused) and restores it when
    // the application comes back. Disabled, it leaves the pause state to its callers.
    public class BackgroundFPSSwitcher : MonoBehaviour
    {
        private const int BackgroundFrameRate = 5;

        private int _foregroundFrameRate;
        private bool _isPaused;

        public bool IsEnabled { get; set; } = true;

        public bool IsPaused
        {
            get { return _isPaused; }
            set
            {
                _isPaused = value;
                Application.targetFrameRate = value ? BackgroundFrameRate : _foregroundFrameRate;
            }
        }

        private void Awake()
        {
            _foregroundFrameRate = Application.targetFrameRate;
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (IsEnabled)
            {
                IsPaused = !hasFocus;
            }
        }
    }
}
