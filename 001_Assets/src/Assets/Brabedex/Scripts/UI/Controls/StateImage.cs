/*
 * Shows one sprite from a serialized array on the Image of the same object, chosen by an index.
 * The generic StateImage<T> maps a state value to that index through StateToIndex. Its State
 * setter writes ImageIndex, which repaints only when the index changes, while ForceRefreshImage
 * repaints every time. A missing Image throws with the object's full path.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public abstract class StateImage<T> : StateImage
    {
        /// <summary>
        /// Serialized, so a state chosen in the inspector is applied in Awake.
        /// </summary>
        [SerializeField] private T _state;

        protected abstract int StateToIndex(T state);

        public T State
        {
            get { return _state; }
            set
            {
                _state = value;
                RefreshImage();
            }
        }

        private void RefreshImage()
        {
            ImageIndex = StateToIndex(_state);
        }

        protected override void Awake()
        {
            base.Awake();
            // Base Awake has already painted index 0; this paints the sprite for the serialized
            // state.
            RefreshImage();
        }
    }

    public abstract class StateImage : BehaviourBase
    {
        private Image _image;
        private int _imageIndex;

        [SerializeField]
        private Sprite[] _sprites;
        public Sprite[] Sprites { get { return _sprites; }}
        protected override void Awake()
        {
            base.Awake();
            Initialize();
            RefreshImage();
        }

        private void Initialize()
        {
            // Lets RefreshImage run before Awake by finding the Image on demand.
            if (_image != null)
            {
                return;
            }

            _image = GetComponent<Image>();
            
            if (_image == null)
            {
                throw new Exception("Image is null in " + transform.GetFullPath());
            }
        }

        protected int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                // Skips the repaint when the index is unchanged.
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    RefreshImage();
                }
            }
        }

        /// <summary>
        /// Repaints even if the index is the same, for cases where something else has written the
        /// Image's sprite, as ButtonDisabledState does.
        /// </summary>
        public void ForceRefreshImage()
        {
            RefreshImage();
        }

        private void RefreshImage()
        {
            Initialize();

            if (_image == null)
            {
                throw new Exception("_image is null in " + transform.GetFullPath());
            }

            // Out-of-range indexes are clamped to the first or last sprite: with three sprites,
            // index 5 shows sprite 2 and -1 shows sprite 0.
            _image.sprite = _sprites[_imageIndex.Clamp(0, _sprites.Length - 1)];
        }
    }
}
