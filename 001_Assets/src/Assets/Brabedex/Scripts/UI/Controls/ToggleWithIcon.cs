/*
 * Keeps ToggleWithIconBase's IsOn in step with the Toggle on the same object.
 */
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class ToggleWithIcon : ToggleWithIconBase
    {
        private Toggle _toggle;

        protected override void Awake()
        {
            base.Awake();

            _toggle = GetComponent<Toggle>();

            // Each later change of the Toggle is copied into IsOn.
            _toggle.onValueChanged.AddListener(
                isOn => 
                {
                    IsOn = isOn;
                });
        }

        protected override void Start()
        {
            base.Start();
            // The listener only sees changes, so Start copies the starting value and repaints
            // once.
            IsOn = _toggle.isOn;
            RefreshState();
        }
    }
}
