/*
 * A loading bar that shows either a progress (its thumb fills that part of the bar) or, while
 * infinite, that work goes on.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class LoadingBar : LoadingBarAnimation
    {
        private float _progress;

        public float Progress
        {
            get { return _progress; }
            set
            {
                _progress = Mathf.Clamp01(value);
                Thumb.anchorMin = new Vector2(0, Thumb.anchorMin.y);
                Thumb.anchorMax = new Vector2(_progress, Thumb.anchorMax.y);
            }
        }

        public void Show()
        {
            IsVisible = true;
        }

        public void Hide()
        {
            IsVisible = false;
        }
    }
}
