/*
 * A popup for picking, removing and untinting an item's image. Show sets up the buttons, preview,
 * tint and enable toggle. User actions raise ChooseFileEvent (a file path, or null for removal),
 * ImageEnabledChangeEvent and RemoveTintEvent. Any mouse button pressed while the pointer is not
 * over the popup hides it. Hiding raises HideEvent, then clears the subscribers of all four
 * events, so callers must subscribe again before each Show.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Popups;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Brabedex.Scripts.Properties.Media;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Properties.Media
{
    public class ChooseMediaFilePopup : RectTransformBehaviour
    {
        public override bool IsVisible
        {
            get { return gameObject.activeSelf; }
            set
            {
                if (!value)
                {
                    HideEvent.Dispatch();
                    ChooseFileEvent = null;
                    RemoveTintEvent = null;
                    ImageEnabledChangeEvent = null;
                    HideEvent = null;
                }

                gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Hiding the image container shrinks the popup by the container's height from the size
        /// taken in Awake, keeping its local position. Example: 300 tall with a 120 container gives
        /// 180.
        /// </summary>
        private bool IsImageContainerVisibe
        {
            set
            {
                using (new KeepLocalPosition(RectTransform))
                {
                    _imageContainer.gameObject.SetActive(value);
                    var height = value ? _initialSize.y : _initialSize.y - _imageContainer.RectTransform.rect.size.y;
                    RectTransform.SetHeight(height, CoordinateSystem.IgnoreAnchorsAndPivot);
                }
            }
        }
        
        /// <summary>
        /// While an image is shown, the container stops acting as a choose button and the prompt
        /// label is hidden.
        /// </summary>
        private bool IsImageVisible
        {
            set
            {
                _imageContainerButton.enabled = !value;
                _chooseImageLabel.gameObject.SetActive(!value);
            }
        }
        
        public event Action<string> ChooseFileEvent;
        public event Action<bool> ImageEnabledChangeEvent;
        public event Action RemoveTintEvent;
        public event Action HideEvent;

        private PopupsView _popups;
        private Button _chooseButton;
        private Button _removeButton;
        private Button _clearTintButton;
        private ProportionalImageContainer _imageContainer;
        private Text _chooseImageLabel;
        private Button _imageContainerButton;
        private Vector2 _initialSize;
        private Toggle _imageEnabledToggle;

        protected override void Awake()
        {
            base.Awake();
            
            _chooseButton = this.GetComponentInChildren<Button>("ChooseButton");
            _chooseButton.onClick.AddListener(OnChooseFile);
            _removeButton = this.GetComponentInChildren<Button>("RemoveButton");
            _removeButton.onClick.AddListener(OnRemoveClick);
            _imageContainer = this.GetComponentInChildren<ProportionalImageContainer>("ImageContainer");
            _chooseImageLabel = this.GetComponentInChildren<Text>("ChooseImageLabel");
            _imageContainerButton = _imageContainer.GetComponent<Button>();
            _imageContainerButton.onClick.AddListener(OnChooseFile);
            _clearTintButton = this.GetComponentInChildren<Button>("ClearTintButton");
            _clearTintButton.onClick.AddListener(OnRemoveTintClick);

            _initialSize = RectTransform.rect.size;
            _popups = GetComponentInParent<PopupsView>();
            _imageEnabledToggle = this.GetComponentInChildren<Toggle>("ImageEnabledToggle");
            _imageEnabledToggle.onValueChanged.AddListener(OnImageEnabledChange);
            IsImageVisible = false;
        }

        /// <summary>
        /// id is a media resource to show. The image container is hidden only when the item has an
        /// image but no id. Remove works if either exists. Clearing the tint needs an image whose
        /// color is not white. The toggle is on only for isImageEnabled true, with null counting as
        /// off, and it works only with an image.
        /// </summary>
        public void Show(string id, bool? isImageEnabled, bool hasImage, SerializableColor? color)
        {
            IsVisible = true;
            IsImageContainerVisibe = id != null || !hasImage;
            IsImageVisible = id != null;
            
            _imageContainer.HideImage();
            if (id != null)
            {
                IsImageVisible = true;
                _imageContainer.ShowResource(_popups.Workspace, id);
            }

            _removeButton.interactable = id != null || hasImage;

            _imageContainer.ImageColor = color ?? WorkspaceConstants.DefaultItemColor;
            _clearTintButton.interactable = hasImage && color != Color.white;

            _imageEnabledToggle.isOn = isImageEnabled == true;
            _imageEnabledToggle.interactable = hasImage;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void Start()
        {
            base.Start();
        }
        
        public void Update()
        {
            if (InputUtil.AnyMouseButton() && !UIUtil.RaycastMousePointer(this.gameObject))
            {
                IsVisible = false;
            }
        }

        /// <summary>
        /// A null filename means the dialog was cancelled; the container is shown anyway, and the
        /// remove button keeps its state because of the |=.
        /// </summary>
        private async void OnChooseFile()
        {
            var filename = await
                BrabedexFileDialog.OpenFile(BrabedexFileConstants.OpenImagesExtensions);

            if (filename != null)
            {
                ChooseFileEvent.Dispatch(filename);
                _imageEnabledToggle.interactable = true;
                // Through the toggle's onValueChanged listener, turning it on raises
                // ImageEnabledChangeEvent when it was off.
                _imageEnabledToggle.isOn = true;
                IsImageVisible = true;
                
                MediaResource resource = _popups.Workspace.MediaManager
                    .GetResourceByFile(filename);
                _imageContainer.ShowResource(resource);
            }
            IsImageContainerVisibe = true;
            
            _removeButton.interactable |= filename != null;
        }

        private void OnImageEnabledChange(bool value)
        {
            ImageEnabledChangeEvent.Dispatch(value);
        }

        private void OnRemoveClick()
        {
            _imageContainer.HideImage();
            // A null file path tells subscribers the image was removed; turning the toggle off
            // below also raises ImageEnabledChangeEvent(false) if it was on.
            ChooseFileEvent.Dispatch(null);
            IsImageContainerVisibe = true;
            IsImageVisible = false;
            
            _removeButton.interactable = false;
            _imageEnabledToggle.interactable = false;
            _imageEnabledToggle.isOn = false;
        }

        private void OnRemoveTintClick()
        {
            RemoveTintEvent.Dispatch();
            _clearTintButton.interactable = false;
            // The preview goes back to the default item color after the tint is cleared.
            _imageContainer.ImageColor = WorkspaceConstants.DefaultItemColor;
        }
    }
}
