/*
 * Loading bar that switches between the normal Thumb from LoadingBarBase and an indeterminate
 * InfiniteThumb child.
 */
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class LoadingBarAnimation : LoadingBarBase
    {
        private RectTransform _infiniteThumb;

        /// <summary>
        /// Starts true, and the thumbs are only toggled when the value changes, so the object has
        /// to start with the InfiniteThumb active and the Thumb inactive.
        /// </summary>
        private bool _isInfinite = true;

        protected override void Awake()
        {
            base.Awake();

            // Found by name anywhere below this object. The cast requires that child to have a
            // RectTransform.
            _infiniteThumb = (RectTransform) transform.FindDeepChild("InfiniteThumb");
        }

        public bool IsInfinite
        {
            get { return _isInfinite; }
            set
            {
                if (_isInfinite != value)
                {
                    _isInfinite = value;
                    Thumb.gameObject.SetActive(!_isInfinite);
                    _infiniteThumb.gameObject.SetActive(_isInfinite);
                }
            }
        }
    }
}
