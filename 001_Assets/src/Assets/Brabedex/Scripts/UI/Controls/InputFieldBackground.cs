/*
 * Drives an input field's background sprite from three states. Editing wins over hover, and hover
 * wins over default. Update reads the InputField's focus every frame, and pointer events set
 * hover. Both setters call RefreshState only when their value changes, and RefreshState sets State
 * on the base class, which swaps the sprite.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    [RequireComponent(typeof(InputField))]
    public class InputFieldBackground : InputBackground, IPointerEnterHandler, IPointerExitHandler
    {
        private bool _isHover;
        private bool _isEditing;

        private InputField _input;

        protected override void Awake()
        {
            base.Awake();
            _input = GetComponent<InputField>();

            // Runs after base.Awake has found the Image. Both flags are false here, so State
            // becomes Default.
            RefreshState();
        }

        public bool IsHover
        {
            get { return _isHover; }
            set
            {
                if (_isHover != value)
                {
                    _isHover = value;
                    RefreshState();
                }
            }
        }

        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;
                    RefreshState();
                }
            }
        }

        public void Update()
        {
            IsEditing = _input.isFocused;
        }

        private void RefreshState()
        {
            if (IsEditing)
            {
                State = InputState.Edit;
            }
            else if (IsHover)
            {
                State = InputState.Hover;
            }
            else
            {
                State = InputState.Default;
            }
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Hover comes from the rect's ContainsCurrentMousePoint check rather than a plain
            // true, so an enter event can still leave hover false.
            IsHover = ((RectTransform) transform).ContainsCurrentMousePoint();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            IsHover = false;
        }
    }
}
