/*
 * Hierarchy toggle whose Background image is hidden while it is on, and whose colour is set from
 * outside. EnsureInitialized runs from Awake and from every public member, and it wires the two
 * onValueChanged listeners only once. Changes of the value raise IsOnChangedEvent unless they come
 * through the IsOn setter. Either way, the parent HierarchyViewComponent is asked to recolour this
 * toggle.
 */
using System;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.UI.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    [RequireComponent(typeof(Toggle))]
    public class HierarchyToggle : ToggleParts
    {
        private Toggle _toggle;
        private Image _background;

        public event Action<HierarchyToggle> IsOnChangedEvent;

        protected override void Awake()
        {
            base.Awake();
            EnsureInitialized();
        }

        public Color Color
        {
            set
            {
                EnsureInitialized();
                _background.color = value;
                // Colours the background and the checkmark alike.
                Checkmark.color = value;
            }
        }

        private void EnsureInitialized()
        {
            // _toggle doubles as the initialized flag, so the listeners below are added only on
            // the first call.
            if (_toggle != null)
            {
                return;
            }
            
            Initialize();

            _toggle = GetComponent<Toggle>();
            // Looks up the child Image by the name Background.
            _background = this.GetComponentInChildren<Image>("Background");

            // Added first, so the background is updated before OnValueChanged dispatches the
            // event.
            _toggle.onValueChanged.AddListener(isOn => RefreshBackground());
            RefreshBackground();

            _toggle.onValueChanged.AddListener(OnValueChanged);
            // Searches parents including inactive ones, so the view is found even while it is
            // inactive.
            _view = this.GetComponentInParentIncludeInactive<HierarchyViewComponent>();
        }

        public bool IsOn
        {
            get
            {
                EnsureInitialized();
                return _toggle.isOn;
            }
            set
            {
                EnsureInitialized();
                // Setting isOn raises onValueChanged synchronously when the value changes. This
                // flag mutes IsOnChangedEvent for changes made in code, while the background and
                // the view colour still refresh.
                _disableEvent = true;
                _toggle.isOn = value;
                _disableEvent = false;
            }
        }

        private bool _disableEvent;
        private HierarchyViewComponent _view;

        private void OnValueChanged(bool arg0)
        {
            EnsureInitialized();
            if (!_disableEvent)
            {
                IsOnChangedEvent.Dispatch(this);
            }
            // Runs even when the event is muted.
            _view.RefreshToggleColor(this);
        }

        private void RefreshBackground()
        {
            _background.enabled = !_toggle.isOn;
        }
    }
}
