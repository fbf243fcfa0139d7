/*
 * A one-line notification over the workspace. A flashing notification blinks for a moment to
 * catch the eye. A later command hides it, unless the notification came up in that command's
 * frame.
 */
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Notification
{
    public class NotificationView : RectTransformBehaviour
    {
        private const float FlashDuration = 1f;
        private const float FlashSpeed = 4f;

        private Text _text;
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Starts at -1, so before any Show every frame count is later and a hide is never held
        /// back.
        /// </summary>
        private int _openFrame = -1;
        /// <summary>
        /// 0 means no flash is running; any other value is the Time.time at which the flash stops.
        /// </summary>
        private float _flashEndTime;

        protected override void Awake()
        {
            base.Awake();
            _text = GetComponentInChildren<Text>(true);
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        public void Show(string message, bool isFlashing = false)
        {
            IsVisible = true;
            _text.text = message;
            _openFrame = Time.frameCount;
            // A non-flashing Show sets 0, which also stops a flash still running from an earlier
            // Show.
            _flashEndTime = isFlashing ? Time.time + FlashDuration : 0;
            SetAlpha(1);
        }

        public void HideIfNotJustOpened()
        {
            // Frame counts are compared, so a Show and a hide in the same frame keep the
            // notification; from the next frame on the hide works.
            if (IsVisible && Time.frameCount > _openFrame)
            {
                IsVisible = false;
            }
        }

        public void Update()
        {
            if (_flashEndTime == 0)
            {
                return;
            }
            if (Time.time >= _flashEndTime)
            {
                _flashEndTime = 0;
                // Alpha goes back to full at the end, so the flash never stops halfway through a
                // fade.
                SetAlpha(1);
            }
            else
            {
                // PingPong of time times 4 swings alpha from 0 to 1 and back every half second, so
                // a one-second flash blinks twice; e.g. Time.time 10.1 gives PingPong(40.4, 1) =
                // 0.4.
                SetAlpha(Mathf.PingPong(Time.time * FlashSpeed, 1));
            }
        }

        private void SetAlpha(float alpha)
        {
            // Without a CanvasGroup the alpha steps are skipped and the notification just stays
            // shown.
            if (_canvasGroup != null)
            {
                _canvasGroup.alpha = alpha;
            }
        }
    }
}
