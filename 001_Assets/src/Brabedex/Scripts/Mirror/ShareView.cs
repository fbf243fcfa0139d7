/*
 * A share panel that hides when a click lands outside it. Two store buttons each open a fixed web
 * link, and the share-online button opens the publish-online dialog and then hides the panel.
 * TryShow and ChangeVisibility do nothing while Time.frameCount is not past HideFrame, so a
 * request made in the same frame as the recorded hide has no effect.
 */
using Assets.Brabedex.Scripts.UI.Popups;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UI.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Mirror {
    public class ShareView : HideOnClickOutside {
        public Button ShareOnlineButton { get; private set; }
        
        private PopupsView _popups;
        
        protected override void Awake() {
        
            base.Awake();
            
            AddStoreButton(
                "AndroidButton",
                "https://play.google.com/store/apps/details?id=com.example.previewer");
            AddStoreButton(
                "IOSButton",
                "https://itunes.apple.com/app/previewer/id1234567890");
            
            ShareOnlineButton = this.GetComponent<Button>("ShareOnlineButton");
            ShareOnlineButton.onClick.AddListener(OnShareClick);

            // The popups view is found among the parents and is used only when the share button is
            // clicked, to reach the workspace dialogs.
            _popups = GetComponentInParent<PopupsView>();
        }

        private void OnShareClick() {
            _popups.Workspace.Dialogs.PublishOnline.Show();
            Hide();
        }

        private void AddStoreButton(
            string buttonId,
            string url) {
            Button button =
                this.GetComponent<Button>(buttonId);
            // Each listener captures its own url argument, so each button opens its own link.
            button.onClick.AddListener(() => OpenUrl(url));
        }

        private void OpenUrl(string url) {
            Application.OpenURL(url);
        }
        
        public void TryShow() {
            if (Time.frameCount <= HideFrame) { return; }
            
            IsVisible = true;
        }

        public void ChangeVisibility() {
            if (Time.frameCount <= HideFrame) { return; }
            
            IsVisible = !IsVisible;
        }
    }
}
