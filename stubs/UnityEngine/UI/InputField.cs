// Stand-in for the Unity engine: UnityEngine.UI.InputField.
// Holds the text (shown in textComponent) and raises onValueChanged when it changes; selecting the
// field focuses it, deselecting it ends the edit and raises onEndEdit. Keys are not read here:
// the host or a test sets text. A drag that starts on the field is the field's, as it selects text
// there (no text selection is kept here), so it goes on to no parent.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = string.Empty;
        private Text _textComponent;
        private SubmitEvent _onEndEdit = new SubmitEvent();
        private OnChangeEvent _onValueChanged = new OnChangeEvent();

        protected InputField()
        {
        }

        public string text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (_text == value)
                {
                    return;
                }
                _text = value;
                UpdateLabel();
                _onValueChanged.Invoke(_text);
            }
        }

        public Text textComponent
        {
            get { return _textComponent; }
            set
            {
                _textComponent = value;
                UpdateLabel();
            }
        }

        public bool readOnly { get; set; }

        public bool isFocused { get; private set; }

        public SubmitEvent onEndEdit
        {
            get { return _onEndEdit; }
            set { _onEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        private void UpdateLabel()
        {
            if (_textComponent != null)
            {
                _textComponent.text = _text;
            }
        }

        // Focuses the field and makes it the selected object, so that selecting another ends the edit.
        public void ActivateInputField()
        {
            if (isFocused || !IsActive() || !IsInteractable())
            {
                return;
            }
            isFocused = true;
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public void DeactivateInputField()
        {
            if (!isFocused)
            {
                return;
            }
            isFocused = false;
            _onEndEdit.Invoke(_text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            ActivateInputField();
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
