/*
 * Opens its context menu while its Toggle is on, and turns the Toggle off when the menu closes.
 */
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls.Menu
{
    public class ContextMenuToggle : BehaviourBase
    {
        private Toggle _toggle;
        private ContextMenu _contextMenu;

        public ContextMenu ContextMenu
        {
            get => _contextMenu;
            set
            {
                // Unsubscribes from the previous menu so that its closing no longer turns this
                // toggle off.
                if (_contextMenu != null)
                {
                    _contextMenu.HideEvent -= OnMenuHide;
                }
                _contextMenu = value;
                _contextMenu.HideEvent += OnMenuHide;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _toggle = GetComponent<Toggle>();
            _toggle.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(bool isOn)
        {
            if (_contextMenu == null)
            {
                return;
            }
            // Turning the toggle on shows the menu; turning it off hides the menu only while it is
            // visible.
            if (isOn)
            {
                _contextMenu.Show();
            }
            else if (_contextMenu.IsVisible)
            {
                _contextMenu.Hide();
            }
        }

        private void OnMenuHide(ContextMenu menu)
        {
            // Set without notify, so OnValueChanged does not run and try to hide the menu that has
            // just closed.
            _toggle.SetIsOnWithoutNotify(false);
        }
    }
}
