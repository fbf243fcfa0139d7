/*
 * Clears the EventSystem selection after the Button or Toggle on the same GameObject is used, so
 * the control does not stay selected for keyboard submit or keep its selected look. Either
 * component, both or neither may be present.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Utils
{
    public class ButtonLoseFocus : BehaviourBase
    {
        private Button _button;
        private Toggle _toggle;

        protected override void Awake()
        {
            base.Awake();
            _button = GetComponent<Button>();
            if (_button != null)
                _button.onClick.AddListener(OnButtonClick);
            _toggle = GetComponent<Toggle>();
            if (_toggle != null)
                _toggle.onValueChanged.AddListener(OnToggleChange);
        }

        private void OnToggleChange(bool arg0)
        {
            // The selection is cleared only when this control is the selected object, so focus
            // held elsewhere is left alone.
            if (EventSystem.current?.currentSelectedGameObject == _toggle?.gameObject)
            {
                EventSystem.current?.SetSelectedGameObject(null);
            }
        }

        private void OnButtonClick()
        {
            if (EventSystem.current?.currentSelectedGameObject == _button?.gameObject)
            {
                EventSystem.current?.SetSelectedGameObject(null);
            }
        }
    }
}
