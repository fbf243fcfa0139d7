// Stand-in for the Unity engine: UnityEngine.UI.Toggle. isOn raises onValueChanged and keeps its
// ToggleGroup consistent; a left click or a submit flips it.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only a pointer click flips this toggle: it has no submit handler, unlike Unity's Toggle. The
    /// graphic is never faded here, whereas Unity fades it with isOn.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        private ToggleGroup _group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // The checkmark.
        public Graphic graphic;

        protected Toggle()
        {
        }

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group == value)
                {
                    return;
                }
                if (_group != null)
                {
                    _group.UnregisterToggle(this);
                }
                _group = value;
                if (_group != null && IsActive())
                {
                    _group.RegisterToggle(this);
                    if (_isOn)
                    {
                        _group.NotifyToggleOn(this);
                    }
                }
            }
        }

        public bool isOn
        {
            get { return _isOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (_isOn == value)
            {
                return;
            }
            bool inGroup = _group != null && IsActive();
            // Within a group that doesn't allow switching off, the last toggle on stays on.
            if (inGroup && !value && !_group.allowSwitchOff && !_group.ActiveToggles().Any(t => t != this))
            {
                // A refused switch-off returns here without a callback. Unity instead turns the
                // toggle back on and invokes onValueChanged with true.
                return;
            }
            _isOn = value;
            if (inGroup && _isOn)
            {
                _group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(_isOn);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_group != null)
            {
                _group.RegisterToggle(this);
                if (_isOn)
                {
                    _group.NotifyToggleOn(this);
                }
            }
        }

        protected override void OnDisable()
        {
            if (_group != null)
            {
                _group.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            InternalToggle();
        }
    }
}
