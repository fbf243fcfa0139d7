/*
 * Loading overlay made of a LoadingBar and a status text that starts hidden. It supports an
 * indeterminate bar, explicit progress and an error message.
 */
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.PreviewApp
{
    public class MirrorLoading : RectTransformBehaviour
    {
        #region Fields

        private LoadingBar _loading;
        private GraphicRaycaster _raycaster;

        #endregion

        #region Properties

        public Text LoadingText { get; private set; }
        
        public override bool IsVisible
        {
            get { return base.IsVisible; }
            set
            {
                base.IsVisible = value;
                // The parent GraphicRaycaster is disabled while the overlay shows and re-enabled
                // when it hides, so UI clicks on that canvas are ignored during loading.
                _raycaster.enabled = !value;
            }
        }

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            _loading = GetComponentInChildren<LoadingBar>();
            _raycaster = GetComponentInParent<GraphicRaycaster>();

            LoadingText = this.GetComponent<Text>("LoadingText");
            LoadingText.gameObject.SetActive(false);
        }

        #endregion

        #region Methods

        public void SetInfinite()
        {
            _loading.IsInfinite = true;
        }

        public void ShowError(string text)
        {
            LoadingText.text = text;
            LoadingText.gameObject.SetActive(true);
        }

        public void SetProgress(float progress)
        {
            _loading.Progress = progress;
            // A value below 1, such as 0.4, shows a determinate bar at that value; 1.0 or more
            // switches the bar to infinite.
            _loading.IsInfinite = progress >= 1;
        }
        #endregion
    }
}
