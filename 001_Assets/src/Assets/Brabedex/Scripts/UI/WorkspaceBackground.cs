/*
 * Tints the workspace background while bindings are being edited. Scroll-wheel events that land on
 * the background are forwarded to the sibling ScrollableContainer, so scrolling over empty
 * background still moves the workspace.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI
{
    public class WorkspaceBackground : RectTransformBehaviour, IScrollHandler
    {
        private ScrollableContainer _scrollableContainer;
        [SerializeField] private Color _bindingsModeColor;
        private Color _defaultColor;
        private Image _image;
        private bool _isEditingBindings;

        public Color Color => _image.color;

        public bool IsEditingBindings
        {
            get => _isEditingBindings;
            set
            {
                if (_isEditingBindings != value)
                {
                    _isEditingBindings = value;
                    // The default color is the Image color read in Awake, and the bindings color
                    // comes from the serialized field.
                    _image.color = value ? _bindingsModeColor : _defaultColor;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _scrollableContainer = this.GetComponentInSibling<ScrollableContainer>();
            _image = GetComponent<Image>();
            _defaultColor = _image.color;
        }

        public void OnScroll(PointerEventData eventData)
        {
            // ExecuteEvents sends the same event data to the container's GameObject, where its
            // IScrollHandler components handle it.
            ExecuteEvents.Execute(_scrollableContainer.gameObject, eventData, ExecuteEvents.scrollHandler);
        }
    }
}
