/*
 * Shows one breadcrumb button in the document path bar and raises ClickEvent when it is clicked.
 * Its label is the name of its PathItem's symbol, or the enclosing DocumentPathView's document
 * name when the item has no symbol. Initialize moves the rename subscription from the old symbol
 * to the new one, so the label follows renames. The toggle's on state marks the last part, which
 * also hides the separator and stops the background from taking raycasts.
 */
using System;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.EditPath
{
    public class DocumentPathPart : RectTransformBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        private ToggleParts _parts;
        private Image _separator;
        private Image _background;
        private DocumentPathView _view;

        public event Action<DocumentPathPart> ClickEvent;

        public PathItem PathItem { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _parts = GetComponent<ToggleParts>();
            _parts.Initialize();
            // The separator and label are kept out of raycasts, so clicks land on the background
            // image of this object.
            _separator = this.GetComponentInChildren<Image>("Separator");
            _separator.raycastTarget = false;
            _parts.Label.raycastTarget = false;
            _background = GetComponent<Image>();
            _view = GetComponentInParent<DocumentPathView>();
        }

        protected override void Start()
        {
            base.Start();
        }

        public bool IsLastPart
        {
            get => _parts.Toggle.isOn;
            set
            {
                _background.raycastTarget = !value;
                _parts.Toggle.isOn = value;
                _separator.gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// Clears the last-part state first; the view's RefreshPath sets it again on the final
        /// part. Unsubscribing before PathItem is replaced stops a reused part from relabeling
        /// itself when the previous symbol is renamed.
        /// </summary>
        public void Initialize(PathItem pathItem)
        {
            IsLastPart = false;

            if (PathItem?.Symbol != null)
            {
                PathItem.Symbol.NameChangeEvent -= OnNameChange;
            }

            PathItem = pathItem;

            RefreshName();

            if (PathItem?.Symbol != null)
            {
                PathItem.Symbol.NameChangeEvent += OnNameChange;
            }
        }

        public void RefreshName()
        {
            _parts.Label.text = PathItem.Symbol?.Name ?? _view.DocumentName;
        }

        private void OnNameChange(SymbolData obj)
        {
            RefreshName();
        }

        /// <summary>
        /// Handling pointer down, even with no action, makes this object the pressed one, so the
        /// press is not handed to a parent handler.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ClickEvent.Dispatch(this);
        }
    }
}
